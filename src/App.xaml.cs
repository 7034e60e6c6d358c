using System.Windows;

namespace PELSAFEN._3D
{
    public partial class App : Application
    {
    }
}
