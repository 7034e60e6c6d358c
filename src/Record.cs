using System.Collections.ObjectModel;

namespace PELSAFEN._3D
{
    /// <summary>
    /// One line of a drilldown export file, one Property for each comma-separated field.
    /// </summary>
    public class Record
    {
        public ObservableCollection<Property> Properties { get; } = new ObservableCollection<Property>();
    }

    public class Property
    {
        public Property(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
