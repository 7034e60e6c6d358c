using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Shapes;
using System.IO;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Windows.Controls.Primitives;

namespace PELSAFEN._3D
{
    public partial class Window1 : Window
    {
        private static bool _opened = false;
        /// <summary>
        /// Half the edge of each cube: every face lies at plus or minus 0.03 on its axis, so a cube
        /// is 0.06 wide, half of the 0.12 spacing between neighbours, which leaves a gap of 0.06
        /// between cubes.
        /// </summary>
        private static double _sidelen = 0.03;
        
        /// <summary>
        /// Centre-to-centre offsets: 0.12 along X and Y between cubes of one layer, and -0.5 along
        /// Z between layers, so each later result row sits further along negative Z, away from the
        /// starting camera.
        /// </summary>
        private static double _xspacing = 0.12;
        private static double _yspacing = 0.12;
        private static double _zspacing = -0.5;
        /// <summary>
        /// Faces per cube, and so the size of each color block in sideArray: block k spans indices
        /// 6k to 6k + 5, which is the arithmetic every side-adding loop uses.
        /// </summary>
        private static int _numsides = 6;
        /// <summary>
        /// Layer width and height. Their product, 30, is how many leading values of each row fill
        /// one layer. GetDataSet overwrites _xunits from the query's column count, while _yunits
        /// stays 5 and is its divisor.
        /// </summary>
        private static int _xunits = 6;
        private static int _yunits = 5;
        /// <summary>
        /// Layer count, set by GetDataSet to the data rows plus the leading zero row. It starts at
        /// 0, so _vertices is 0 until data has been read and a grid drawn.
        /// </summary>
        private static int _zunits = 0;

        /// <summary>
        /// Cube count of the grid now on screen, recomputed in DrawSomeModels as _xunits × _yunits
        /// × _zunits; the camera flights that read the last cube's position return early while it
        /// is 0.
        /// </summary>
        private static int _vertices = _xunits* _yunits* _zunits;
        private static int _rotateidx;
        /// <summary>
        /// Points per row in the galaxy scene, set to _xunits - 1 by DrawGalaxyModel and used there
        /// and in the galaxy click handler to split a point index into row and series.
        /// </summary>
        private static int _series;
        /// <summary>
        /// Animation lengths in milliseconds: 15,000 for the long flights (return to start, travel
        /// to the end, galaxy sweep) and 7,000 for the sweeps across the grid.
        /// </summary>
        private static int _endmillis = 15000;
        private static int _acrossmillis = 7000;

        /// <summary>
        /// Replaced with a fresh zero-angle rotation on every grid draw and set as the transform of
        /// allModels.
        /// </summary>
        private RotateTransform3D myRotateTransform;

        /// <summary>
        /// The camera's extra transform: a group holding one zero translation, rebuilt on each grid
        /// draw, so it leaves the camera's Position and LookDirection as set.
        /// </summary>
        private Transform3DGroup transformCameraGroup;
        private TranslateTransform3D cameraLookTransform;
        /// <summary>
        /// Resting poses of the two cameras. The flights start From these and the handlers
        /// overwrite them with the flight's target at once, so they always hold where the camera
        /// ends up, not where it is in the middle of a flight.
        /// </summary>
        private Point3D galcampos;
        private Vector3D galcamlook;
        private Point3D campos;
        private Vector3D camlook;

        /// <summary>
        /// Per-cube transform stacks, index-aligned with modelGroupList and modelUIList. Child 0 is
        /// the grid translation, children 1 to 3 are the X, Y and Z rotations and child 4 a unit
        /// scale; the rotation handlers and the end-travel flights address them by these child
        /// positions.
        /// </summary>
        private IList<Transform3DGroup> transformGroupList;
        /// <summary>
        /// Pushpins added by right-clicks, index-aligned across the three pushpin lists;
        /// DrawSomeModels replaces the lists with empty ones on every draw.
        /// </summary>
        private IList<Transform3DGroup> pushpinTransformGroupList;
        private IList<Model3DGroup> modelGroupList = new List<Model3DGroup>();
        private IList<ModelUIElement3D> modelUIList;

        private IList<Model3DGroup> pushpinGroupList;
        private IList<ModelUIElement3D> pushpinUIList;

        /// <summary>
        /// Galaxy counterparts of the grid's rotation, transform and model lists, with the same
        /// child order in each transform stack, rebuilt on every DrawGalaxyModel.
        /// </summary>
        private RotateTransform3D GalaxyRotateTransform;
        private IList<Transform3DGroup> transformGalaxyGroupList;
        private IList<Model3DGroup> modelGalaxyGroupList = new List<Model3DGroup>();
        private IList<ModelUIElement3D> modelGalaxyUIList;
        


        /// <summary>
        /// Last selection made by a click. The grid handler stores the row number here, while the
        /// galaxy handler stores the point index and divides it by _series wherever it needs the
        /// row.
        /// </summary>
        private static int idx;
        /// <summary>
        /// Query date range. The query buttons copy it from the date pickers before each query, and
        /// the click handlers copy the pickers back into it after each click on a cube or point.
        /// </summary>
        private static DateTime? startDate = DateTime.Parse("9/18/2011");
        private static DateTime? endDate = DateTime.Parse("9/19/2011");
        /// <summary>
        /// 0 queries all workers over a date range, 1 queries one worker's rows by report date. The
        /// click handlers read it to know whether column 0 holds a worker id or a date.
        /// </summary>
        private static byte view = 0;
        
        private static string _workerId;
        /// <summary>
        /// Set by getWorkerData from column 3 of the drilldown result and added to argsPq after it.
        /// </summary>
        private static string _email;
        private static string _source;

        /// <summary>
        /// Grid scene. DrawSomeModels swaps in a new viewport on each draw, while this camera,
        /// these lights and the pushpin containers are reused across draws.
        /// </summary>
        private Viewport3D myViewport = new Viewport3D();
        private PerspectiveCamera myPCamera = new PerspectiveCamera();
        private DirectionalLight myDLight = new DirectionalLight();
        private System.Windows.Media.Media3D.AmbientLight myAmbLight = new System.Windows.Media.Media3D.AmbientLight();
        private System.Windows.Media.Media3D.MaterialGroup myMaterials = new System.Windows.Media.Media3D.MaterialGroup();
        private System.Windows.Media.Media3D.Transform3DGroup allModelsTransformGroup = new System.Windows.Media.Media3D.Transform3DGroup();
        private Model3DGroup allModels = new System.Windows.Media.Media3D.Model3DGroup();
        private Model3DGroup pushpinModels = new System.Windows.Media.Media3D.Model3DGroup();
        private System.Windows.Media.Media3D.ModelVisual3D pushpinVisual = new System.Windows.Media.Media3D.ModelVisual3D();
        
        /// <summary>
        /// Galaxy scene, built the same way by DrawGalaxyModel with its own camera, lights and
        /// model group.
        /// </summary>
        private Viewport3D GalaxyViewport = new Viewport3D();
        private PerspectiveCamera GalaxyPCamera = new PerspectiveCamera();
        private DirectionalLight GalaxyDLight = new DirectionalLight();
        private System.Windows.Media.Media3D.AmbientLight GalaxyAmbLight = new System.Windows.Media.Media3D.AmbientLight();
        private System.Windows.Media.Media3D.MaterialGroup GalaxyMaterials = new System.Windows.Media.Media3D.MaterialGroup();
        private System.Windows.Media.Media3D.Transform3DGroup allGalaxyModelsTransformGroup = new System.Windows.Media.Media3D.Transform3DGroup();
        private Model3DGroup allGalaxyModels = new System.Windows.Media.Media3D.Model3DGroup();
        
        /// <summary>
        /// Thirty face models: five colors times six faces. Each face shares one of the six meshes
        /// and one material, and the same instances are added to every cube, point or pin of that
        /// color.
        /// </summary>
        private GeometryModel3D side1 = new GeometryModel3D();
        private GeometryModel3D side2 = new GeometryModel3D();
        private GeometryModel3D side3 = new GeometryModel3D();
        private GeometryModel3D side4 = new GeometryModel3D();
        private GeometryModel3D side5 = new GeometryModel3D();
        private GeometryModel3D side6 = new GeometryModel3D();
        private GeometryModel3D side7 = new GeometryModel3D();
        private GeometryModel3D side8 = new GeometryModel3D();
        private GeometryModel3D side9 = new GeometryModel3D();
        private GeometryModel3D side10 = new GeometryModel3D();
        private GeometryModel3D side11 = new GeometryModel3D();
        private GeometryModel3D side12 = new GeometryModel3D();
        private GeometryModel3D side13 = new GeometryModel3D();
        private GeometryModel3D side14 = new GeometryModel3D();
        private GeometryModel3D side15 = new GeometryModel3D();
        private GeometryModel3D side16 = new GeometryModel3D();
        private GeometryModel3D side17 = new GeometryModel3D();
        private GeometryModel3D side18 = new GeometryModel3D();
        private GeometryModel3D side19 = new GeometryModel3D();
        private GeometryModel3D side20 = new GeometryModel3D();
        private GeometryModel3D side21 = new GeometryModel3D();
        private GeometryModel3D side22 = new GeometryModel3D();
        private GeometryModel3D side23 = new GeometryModel3D();
        private GeometryModel3D side24 = new GeometryModel3D();
        private GeometryModel3D side25 = new GeometryModel3D();
        private GeometryModel3D side26 = new GeometryModel3D();
        private GeometryModel3D side27 = new GeometryModel3D();
        private GeometryModel3D side28 = new GeometryModel3D();
        private GeometryModel3D side29 = new GeometryModel3D();
        private GeometryModel3D side30 = new GeometryModel3D();


        private MeshGeometry3D side1Plane = new MeshGeometry3D();
        private MeshGeometry3D side2Plane = new MeshGeometry3D();
        private MeshGeometry3D side3Plane = new MeshGeometry3D();
        private MeshGeometry3D side4Plane = new MeshGeometry3D();
        private MeshGeometry3D side5Plane = new MeshGeometry3D();
        private MeshGeometry3D side6Plane = new MeshGeometry3D();

        private DiffuseMaterial side1Material = new DiffuseMaterial();
        private DiffuseMaterial side2Material = new DiffuseMaterial();
        private DiffuseMaterial side3Material = new DiffuseMaterial();
        private DiffuseMaterial side4Material = new DiffuseMaterial();
        private DiffuseMaterial side5Material = new DiffuseMaterial();
        private DiffuseMaterial side6Material = new DiffuseMaterial();

        private Polyline modelPath = new Polyline();

        /// <summary>
        /// Maps panel slot 0 to 29 to its caption. Slots run row by row from the top panel row, in
        /// the reversed column order described in SetHudList.
        /// </summary>
        private IDictionary<int, string> hudMapList = new Dictionary<int, string>();
        /// <summary>
        /// Tooltip captions keyed by slots 18 to 29; each names the extra column, 30 to 41, whose
        /// value that slot's tooltip shows.
        /// </summary>
        private IDictionary<int, string> hudValList = new Dictionary<int, string>();
        private IDictionary<string, int> hudList = new Dictionary<string, int>();
        /// <summary>
        /// Faces in color blocks of six, filled once by DrawMeshes: yellow 0 to 5, red 6 to 11,
        /// purple 12 to 17, blue 18 to 23, green 24 to 29. Every side-adding loop picks a color
        /// only through these ranges.
        /// </summary>
        private IList<GeometryModel3D> sideArray = new List<GeometryModel3D>();
        private IList<TranslateTransform3D> translateList = new List<TranslateTransform3D>();
        /// <summary>
        /// The six face meshes of one cube, built by DrawMeshes and indexed 0 to 5 for the -Z, +Z,
        /// -Y, +X, +Y and -X faces.
        /// </summary>
        private IList<MeshGeometry3D> meshGeoList = new List<MeshGeometry3D>();
        private IList<TranslateTransform3D> translateGalaxyList = new List<TranslateTransform3D>();

        private ContainerUIElement3D containerUI = new ContainerUIElement3D();
        private ContainerUIElement3D containerGalaxyUI = new ContainerUIElement3D();

        /// <summary>
        /// Row 0 is all zeros; every later entry holds one result row's columns as doubles, 43 of
        /// them for the shown queries. An empty list after GetDataSet means the query failed.
        /// </summary>
        private IList<double[]> dataSetArray = new List<double[]>(); //Matrix of values
        /// <summary>
        /// Running totals per column, added up as rows are read; fields that are null or empty add
        /// nothing.
        /// </summary>
        private IList<double> sumrow = new List<double>(); //Matrix of column sums

        /// <summary>
        /// Caption and value boxes of the click panel. Both lists are recreated on each click, so
        /// index k in each always matches panel slot k.
        /// </summary>
        private IList<TextBox> labelList = new List<TextBox>();
        private IList<TextBox> textboxList = new List<TextBox>();


        /// <summary>
        /// Context for the case tab: "id" first, then "email". CaseButton_Click treats a present
        /// "email" key as the sign that a worker's details were read or a case was chosen.
        /// </summary>
        private IDictionary<string, string> argsPq = new Dictionary<string, string>();

        public Window1()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Builds the shared meshes and colored faces once, before any draw, because both drawing
        /// methods and the pushpin handlers index meshGeoList and sideArray without checking their
        /// length.
        /// </summary>
        void WindowLoaded(Object sender, EventArgs e)
        {
            
            DrawMeshes();
        }

       
        /// <summary>
        /// Rebuilds the grid scene from dataSetArray: one cube for each of the first 30 values of
        /// every row, 30 cubes per layer and one layer per row. Each cube gets its own transform
        /// stack and a ModelUIElement3D for mouse events, and AddSidesToGroup chooses its faces. It
        /// needs DrawMeshes to have run and GetDataSet to have set _xunits and _zunits.
        /// </summary>
        private void DrawSomeModels()
        {
            // Any child of grid2 beyond the first is taken to be the viewport of an earlier draw.
            // The shared pushpinVisual is detached from that viewport first, so it can be added to
            // the new one.
            if (grid2.Children.Count > 1)
            {
                myViewport.Children.Remove(pushpinVisual);
                grid2.Children.Remove(myViewport);
            }
            //Making new viewport
            myViewport = new Viewport3D();
            myViewport.Name = "myViewport";
            // The pushpin handler is also hung on the viewport itself. When it runs with the
            // viewport as sender, its cast fails and is caught, and no pin is added.
            myViewport.MouseRightButtonUp += new MouseButtonEventHandler(OnModelMouseRightButtonUp);

            allModels = new System.Windows.Media.Media3D.Model3DGroup();
            ModelVisual3D visual3DContainer = new ModelVisual3D();
            //Reinitializing (also new visualization) everytime user presses play button
            transformGroupList = new List<Transform3DGroup>();
            transformCameraGroup = new Transform3DGroup();
            modelGroupList = new List<Model3DGroup>();
            modelUIList = new List<ModelUIElement3D>();
            pushpinGroupList = new List<Model3DGroup>();
            pushpinTransformGroupList = new List<Transform3DGroup>();
            pushpinUIList = new List<ModelUIElement3D>();

            //Camera
            myPCamera.FarPlaneDistance = 100;
            myPCamera.NearPlaneDistance = 0.0;
            myPCamera.FieldOfView = 45;
            // The camera starts at (-10, 5, 3) and looks at (0, 0, -2.8), so LookDirection is (10,
            // -5, -5.8); EyeYMinus flies back to this same position and direction.
            myPCamera.Position = new Point3D(-10, 5, 3);
            Point3D lookatPoint = new Point3D(0, 0, -2.8);
            myPCamera.LookDirection = new Vector3D(lookatPoint.X - myPCamera.Position.X,
                                                        lookatPoint.Y - myPCamera.Position.Y,
                                                            lookatPoint.Z - myPCamera.Position.Z);
            // campos and camlook hold the resting pose that RestoreCameraPose restores and every
            // flight starts From.
            campos = myPCamera.Position;
            camlook = myPCamera.LookDirection;
            myPCamera.UpDirection = new Vector3D(0, 0.2, 0);
            cameraLookTransform = new TranslateTransform3D(new Vector3D(0, 0, 0));
            transformCameraGroup.Children.Add(cameraLookTransform);
            myPCamera.Transform = transformCameraGroup;
            //Lighting
            myDLight.Color = Colors.White;
            myDLight.Direction = new Vector3D(-3, -4, -5);
            myAmbLight.Color = Colors.White;

            // Faces take their meshes again on each draw. Within each block of six, position k
            // gets mesh k, so face 0 of every color is the -Z face and face 3 the +X face.
            side1.Geometry = meshGeoList[0];
            side2.Geometry = meshGeoList[1];
            side3.Geometry = meshGeoList[2];
            side4.Geometry = meshGeoList[3];
            side5.Geometry = meshGeoList[4];
            side6.Geometry = meshGeoList[5];

            side7.Geometry = meshGeoList[0];
            side8.Geometry = meshGeoList[1];
            side9.Geometry = meshGeoList[2];
            side10.Geometry = meshGeoList[3];
            side11.Geometry = meshGeoList[4];
            side12.Geometry = meshGeoList[5];

            side13.Geometry = meshGeoList[0];
            side14.Geometry = meshGeoList[1];
            side15.Geometry = meshGeoList[2];
            side16.Geometry = meshGeoList[3];
            side17.Geometry = meshGeoList[4];
            side18.Geometry = meshGeoList[5];

            side19.Geometry = meshGeoList[0];
            side20.Geometry = meshGeoList[1];
            side21.Geometry = meshGeoList[2];
            side22.Geometry = meshGeoList[3];
            side23.Geometry = meshGeoList[4];
            side24.Geometry = meshGeoList[5];

            side25.Geometry = meshGeoList[0];
            side26.Geometry = meshGeoList[1];
            side27.Geometry = meshGeoList[2];
            side28.Geometry = meshGeoList[3];
            side29.Geometry = meshGeoList[4];
            side30.Geometry = meshGeoList[5];

            // With the 43 columns both queries select, _xunits is 6, so each layer holds 6 × 5 =
            // 30 cubes; 10 data rows give _zunits 11 and 330 cubes.
            _vertices = _xunits * _yunits * _zunits;

            //initialize new list of model groups
            //each group is a box with its own transformations, sides, and component boxes
            try
            {
                // Three index-aligned lists, one entry per cube; entry i of each belongs to the
                // same cube throughout the draw and the later handlers.
                for (int i = 0; i < _vertices; i++)
                {
                    modelGroupList.Add(new Model3DGroup());
                    transformGroupList.Add(new Transform3DGroup());
                    modelUIList.Add(new ModelUIElement3D());
                }
            }
            catch (Exception)
            {
            }

            //applying local transforms
            try
            {
                for (int i = 0; i < _vertices; i++)
                {
                    // Cube i sits at column i % 6, grid row (i / 6) % 5 and layer i / 30. For i =
                    // 37 that is column 1, row 1, layer 1, so the offset is (0.12, 0.12, -0.5).
                    transformGroupList[i].Children.Add(new TranslateTransform3D((i % _xunits) * _xspacing, ((i / _xunits) % _yunits) * _yspacing, (i / (_xunits * _yunits)) * _zspacing));
                    // The three zero-angle rotations and the unit scale are placeholders that the
                    // rotation handlers replace by child position; their order must stay as built
                    // here.
                    transformGroupList[i].Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), 0)));
                    transformGroupList[i].Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0)));
                    transformGroupList[i].Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0)));
                    transformGroupList[i].Children.Add(new ScaleTransform3D(1, 1, 1));
                }
            }
            catch (Exception)
            {
            }


            //initialize and adding sides to corresponding boxes
            try
            {
                for (int i = 0; i < _vertices; i++)
                {
                        // AddSidesToGroup fills the cube's group from its value. A value below 2
                        // that is not 100 adds no faces, so that cube is invisible but still holds
                        // its index and its place in the viewport.
                        AddSidesToGroup(i);
                        modelUIList[i].Model = modelGroupList[i];
                        modelUIList[i].Transform = transformGroupList[i];
                        modelUIList[i].MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnModelMouseDown);
                        modelUIList[i].MouseEnter += new System.Windows.Input.MouseEventHandler(OnModelMouseOver);
                        modelUIList[i].MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(OnModelMouseRightButtonUp);
                        // The same group also goes into allModels, the model that carries the
                        // ambient light.
                        allModels.Children.Add(modelGroupList[i]);
                }
            }
            catch (Exception)
            {
            }


            //Setting each box (each containing many sides) to its position
            for (int i = 0; i < modelUIList.Count; i++)
            {
                // Cubes are added to the viewport before anything else, so a cube's index in
                // myViewport.Children equals its cube index; the grid mouse handlers rely on that
                // to divide the index by 30 and find the row.
                myViewport.Children.Add(modelUIList[i]);
            }

            //Adding all boxes to model
            allModels.Children.Add(myAmbLight);
            //Adding transformation everytime new model is created 
            myRotateTransform = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 0), 0));
            allModels.Transform = myRotateTransform;

            //Adding model to viewport
            myViewport.Camera = myPCamera;
            visual3DContainer.Content = allModels;
            myViewport.Children.Add(visual3DContainer);
            // pushpinVisual is added last, after the cubes and their container, so it never shifts
            // a cube's index; the pushpin handlers keep it last by removing and adding it again.
            myViewport.Children.Add(pushpinVisual);
            grid2.Children.Add(myViewport);
        }


        //Model mesh 
        private void DrawMeshes()
        {
            // Each face is two triangles from six positions, indices 0 to 2 and 3 to 5, with the
            // two shared corners listed twice. Every vertex carries the face's outward normal and
            // a corner of the unit texture square.
            meshGeoList.Add(new MeshGeometry3D());
            meshGeoList[0].Positions.Add(new Point3D(-_sidelen, -_sidelen, -_sidelen));
            meshGeoList[0].Positions.Add(new Point3D(-_sidelen, _sidelen, -_sidelen));
            meshGeoList[0].Positions.Add(new Point3D(_sidelen, _sidelen, -_sidelen));
            meshGeoList[0].Positions.Add(new Point3D(_sidelen, _sidelen, -_sidelen));
            meshGeoList[0].Positions.Add(new Point3D(_sidelen, -_sidelen, -_sidelen));
            meshGeoList[0].Positions.Add(new Point3D(-_sidelen, -_sidelen, -_sidelen));

            meshGeoList[0].TriangleIndices.Add(0);
            meshGeoList[0].TriangleIndices.Add(1);
            meshGeoList[0].TriangleIndices.Add(2);
            meshGeoList[0].TriangleIndices.Add(3);
            meshGeoList[0].TriangleIndices.Add(4);
            meshGeoList[0].TriangleIndices.Add(5);

            meshGeoList[0].Normals.Add(new Vector3D(0, 0, -1));
            meshGeoList[0].Normals.Add(new Vector3D(0, 0, -1));
            meshGeoList[0].Normals.Add(new Vector3D(0, 0, -1));
            meshGeoList[0].Normals.Add(new Vector3D(0, 0, -1));
            meshGeoList[0].Normals.Add(new Vector3D(0, 0, -1));
            meshGeoList[0].Normals.Add(new Vector3D(0, 0, -1));

            meshGeoList[0].TextureCoordinates.Add(new System.Windows.Point(1, 0));
            meshGeoList[0].TextureCoordinates.Add(new System.Windows.Point(1, 1));
            meshGeoList[0].TextureCoordinates.Add(new System.Windows.Point(0, 1));
            meshGeoList[0].TextureCoordinates.Add(new System.Windows.Point(0, 1));
            meshGeoList[0].TextureCoordinates.Add(new System.Windows.Point(0, 0));
            meshGeoList[0].TextureCoordinates.Add(new System.Windows.Point(1, 0));
            
            ////////////////////////////////////////////////////////


            meshGeoList.Add(new MeshGeometry3D());
            // +Z face at z = +_sidelen, normal (0, 0, 1); the faces that follow cover -Y, +X, +Y
            // and -X, closing the cube between -_sidelen and +_sidelen on each axis.
            meshGeoList[1].Positions.Add(new Point3D(-_sidelen, -_sidelen, _sidelen));
            meshGeoList[1].Positions.Add(new Point3D(_sidelen, -_sidelen, _sidelen));
            meshGeoList[1].Positions.Add(new Point3D(_sidelen, _sidelen, _sidelen));
            meshGeoList[1].Positions.Add(new Point3D(_sidelen, _sidelen, _sidelen));
            meshGeoList[1].Positions.Add(new Point3D(-_sidelen, _sidelen, _sidelen));
            meshGeoList[1].Positions.Add(new Point3D(-_sidelen, -_sidelen, _sidelen));

            meshGeoList[1].TriangleIndices.Add(0);
            meshGeoList[1].TriangleIndices.Add(1);
            meshGeoList[1].TriangleIndices.Add(2);
            meshGeoList[1].TriangleIndices.Add(3);
            meshGeoList[1].TriangleIndices.Add(4);
            meshGeoList[1].TriangleIndices.Add(5);

            meshGeoList[1].Normals.Add(new Vector3D(0, 0, 1));
            meshGeoList[1].Normals.Add(new Vector3D(0, 0, 1));
            meshGeoList[1].Normals.Add(new Vector3D(0, 0, 1));
            meshGeoList[1].Normals.Add(new Vector3D(0, 0, 1));
            meshGeoList[1].Normals.Add(new Vector3D(0, 0, 1));
            meshGeoList[1].Normals.Add(new Vector3D(0, 0, 1));

            meshGeoList[1].TextureCoordinates.Add(new System.Windows.Point(0, 0));
            meshGeoList[1].TextureCoordinates.Add(new System.Windows.Point(1, 0));
            meshGeoList[1].TextureCoordinates.Add(new System.Windows.Point(1, 1));
            meshGeoList[1].TextureCoordinates.Add(new System.Windows.Point(1, 1));
            meshGeoList[1].TextureCoordinates.Add(new System.Windows.Point(0, 1));
            meshGeoList[1].TextureCoordinates.Add(new System.Windows.Point(0, 0));

            //////////////////////////////////////////////////////////////////

            meshGeoList.Add(new MeshGeometry3D());
            meshGeoList[2].Positions.Add(new Point3D(-_sidelen, -_sidelen, -_sidelen));
            meshGeoList[2].Positions.Add(new Point3D(_sidelen, -_sidelen, -_sidelen));
            meshGeoList[2].Positions.Add(new Point3D(_sidelen, -_sidelen, _sidelen));
            meshGeoList[2].Positions.Add(new Point3D(_sidelen, -_sidelen, _sidelen));
            meshGeoList[2].Positions.Add(new Point3D(-_sidelen, -_sidelen, _sidelen));
            meshGeoList[2].Positions.Add(new Point3D(-_sidelen, -_sidelen, -_sidelen));

            meshGeoList[2].TriangleIndices.Add(0);
            meshGeoList[2].TriangleIndices.Add(1);
            meshGeoList[2].TriangleIndices.Add(2);
            meshGeoList[2].TriangleIndices.Add(3);
            meshGeoList[2].TriangleIndices.Add(4);
            meshGeoList[2].TriangleIndices.Add(5);

            meshGeoList[2].Normals.Add(new Vector3D(0, -1, 0));
            meshGeoList[2].Normals.Add(new Vector3D(0, -1, 0));
            meshGeoList[2].Normals.Add(new Vector3D(0, -1, 0));
            meshGeoList[2].Normals.Add(new Vector3D(0, -1, 0));
            meshGeoList[2].Normals.Add(new Vector3D(0, -1, 0));
            meshGeoList[2].Normals.Add(new Vector3D(0, -1, 0));

            meshGeoList[2].TextureCoordinates.Add(new System.Windows.Point(0, 0));
            meshGeoList[2].TextureCoordinates.Add(new System.Windows.Point(1, 0));
            meshGeoList[2].TextureCoordinates.Add(new System.Windows.Point(1, 1));
            meshGeoList[2].TextureCoordinates.Add(new System.Windows.Point(1, 1));
            meshGeoList[2].TextureCoordinates.Add(new System.Windows.Point(0, 1));
            meshGeoList[2].TextureCoordinates.Add(new System.Windows.Point(0, 0));

            ////////////////////////////////////////////////////////////////////

            meshGeoList.Add(new MeshGeometry3D());
            meshGeoList[3].Positions.Add(new Point3D(_sidelen, -_sidelen, -_sidelen));
            meshGeoList[3].Positions.Add(new Point3D(_sidelen, _sidelen, -_sidelen));
            meshGeoList[3].Positions.Add(new Point3D(_sidelen, _sidelen, _sidelen));
            meshGeoList[3].Positions.Add(new Point3D(_sidelen, _sidelen, _sidelen));
            meshGeoList[3].Positions.Add(new Point3D(_sidelen, -_sidelen, _sidelen));
            meshGeoList[3].Positions.Add(new Point3D(_sidelen, -_sidelen, -_sidelen));

            meshGeoList[3].TriangleIndices.Add(0);
            meshGeoList[3].TriangleIndices.Add(1);
            meshGeoList[3].TriangleIndices.Add(2);
            meshGeoList[3].TriangleIndices.Add(3);
            meshGeoList[3].TriangleIndices.Add(4);
            meshGeoList[3].TriangleIndices.Add(5);

            meshGeoList[3].Normals.Add(new Vector3D(1, 0, 0));
            meshGeoList[3].Normals.Add(new Vector3D(1, 0, 0));
            meshGeoList[3].Normals.Add(new Vector3D(1, 0, 0));
            meshGeoList[3].Normals.Add(new Vector3D(1, 0, 0));
            meshGeoList[3].Normals.Add(new Vector3D(1, 0, 0));
            meshGeoList[3].Normals.Add(new Vector3D(1, 0, 0));

            meshGeoList[3].TextureCoordinates.Add(new System.Windows.Point(1, 0));
            meshGeoList[3].TextureCoordinates.Add(new System.Windows.Point(1, 1));
            meshGeoList[3].TextureCoordinates.Add(new System.Windows.Point(0, 1));
            meshGeoList[3].TextureCoordinates.Add(new System.Windows.Point(0, 1));
            meshGeoList[3].TextureCoordinates.Add(new System.Windows.Point(0, 0));
            meshGeoList[3].TextureCoordinates.Add(new System.Windows.Point(1, 0));

            /////////////////////////////////////////////////////////////////////////

            meshGeoList.Add(new MeshGeometry3D());
            meshGeoList[4].Positions.Add(new Point3D(_sidelen, _sidelen, -_sidelen));
            meshGeoList[4].Positions.Add(new Point3D(-_sidelen, _sidelen, -_sidelen));
            meshGeoList[4].Positions.Add(new Point3D(-_sidelen, _sidelen, _sidelen));
            meshGeoList[4].Positions.Add(new Point3D(-_sidelen, _sidelen, _sidelen));
            meshGeoList[4].Positions.Add(new Point3D(_sidelen, _sidelen, _sidelen));
            meshGeoList[4].Positions.Add(new Point3D(_sidelen, _sidelen, -_sidelen));

            meshGeoList[4].TriangleIndices.Add(0);
            meshGeoList[4].TriangleIndices.Add(1);
            meshGeoList[4].TriangleIndices.Add(2);
            meshGeoList[4].TriangleIndices.Add(3);
            meshGeoList[4].TriangleIndices.Add(4);
            meshGeoList[4].TriangleIndices.Add(5);

            meshGeoList[4].Normals.Add(new Vector3D(0, 1, 0));
            meshGeoList[4].Normals.Add(new Vector3D(0, 1, 0));
            meshGeoList[4].Normals.Add(new Vector3D(0, 1, 0));
            meshGeoList[4].Normals.Add(new Vector3D(0, 1, 0));
            meshGeoList[4].Normals.Add(new Vector3D(0, 1, 0));
            meshGeoList[4].Normals.Add(new Vector3D(0, 1, 0));

            meshGeoList[4].TextureCoordinates.Add(new System.Windows.Point(1, 1));
            meshGeoList[4].TextureCoordinates.Add(new System.Windows.Point(0, 1));
            meshGeoList[4].TextureCoordinates.Add(new System.Windows.Point(0, 0));
            meshGeoList[4].TextureCoordinates.Add(new System.Windows.Point(0, 0));
            meshGeoList[4].TextureCoordinates.Add(new System.Windows.Point(1, 0));
            meshGeoList[4].TextureCoordinates.Add(new System.Windows.Point(1, 1));

            /////////////////////////////////////////////////////////////////////////////

            meshGeoList.Add(new MeshGeometry3D());
            meshGeoList[5].Positions.Add(new Point3D(-_sidelen, _sidelen, -_sidelen));
            meshGeoList[5].Positions.Add(new Point3D(-_sidelen, -_sidelen, -_sidelen));
            meshGeoList[5].Positions.Add(new Point3D(-_sidelen, -_sidelen, _sidelen));
            meshGeoList[5].Positions.Add(new Point3D(-_sidelen, -_sidelen, _sidelen));
            meshGeoList[5].Positions.Add(new Point3D(-_sidelen, _sidelen, _sidelen));
            meshGeoList[5].Positions.Add(new Point3D(-_sidelen, _sidelen, -_sidelen));

            meshGeoList[5].TriangleIndices.Add(0);
            meshGeoList[5].TriangleIndices.Add(1);
            meshGeoList[5].TriangleIndices.Add(2);
            meshGeoList[5].TriangleIndices.Add(3);
            meshGeoList[5].TriangleIndices.Add(4);
            meshGeoList[5].TriangleIndices.Add(5);

            meshGeoList[5].Normals.Add(new Vector3D(-1, 0, 0));
            meshGeoList[5].Normals.Add(new Vector3D(-1, 0, 0));
            meshGeoList[5].Normals.Add(new Vector3D(-1, 0, 0));
            meshGeoList[5].Normals.Add(new Vector3D(-1, 0, 0));
            meshGeoList[5].Normals.Add(new Vector3D(-1, 0, 0));
            meshGeoList[5].Normals.Add(new Vector3D(-1, 0, 0));

            meshGeoList[5].TextureCoordinates.Add(new System.Windows.Point(0, 1));
            meshGeoList[5].TextureCoordinates.Add(new System.Windows.Point(0, 0));
            meshGeoList[5].TextureCoordinates.Add(new System.Windows.Point(1, 0));
            meshGeoList[5].TextureCoordinates.Add(new System.Windows.Point(1, 0));
            meshGeoList[5].TextureCoordinates.Add(new System.Windows.Point(1, 1));
            meshGeoList[5].TextureCoordinates.Add(new System.Windows.Point(0, 1));


            
            // One material per color, each shared by the six faces of its block, so a change to
            // one of these brushes would recolor every cube, point and pin of that color.
            DiffuseMaterial yellowMaterial = new DiffuseMaterial(new SolidColorBrush(Colors.Yellow));
            DiffuseMaterial redMaterial = new DiffuseMaterial(new SolidColorBrush(Colors.Red));
            DiffuseMaterial purpleMaterial = new DiffuseMaterial(new SolidColorBrush(Colors.MediumPurple));
            DiffuseMaterial blueMaterial = new DiffuseMaterial(new SolidColorBrush(Colors.Blue));
            DiffuseMaterial greenMaterial = new DiffuseMaterial(new SolidColorBrush(Colors.Green));
            DiffuseMaterial orangeMaterial = new DiffuseMaterial(new SolidColorBrush(Colors.Orange));

            side1.Material = yellowMaterial;
            side2.Material = yellowMaterial;
            side3.Material = yellowMaterial;
            side4.Material = yellowMaterial;
            side5.Material = yellowMaterial;
            side6.Material = yellowMaterial;

            side7.Material = redMaterial;
            side8.Material = redMaterial;
            side9.Material = redMaterial;
            side10.Material = redMaterial;
            side11.Material = redMaterial;
            side12.Material = redMaterial;

            side13.Material = purpleMaterial;
            side14.Material = purpleMaterial;
            side15.Material = purpleMaterial;
            side16.Material = purpleMaterial;
            side17.Material = purpleMaterial;
            side18.Material = purpleMaterial;

            side19.Material = blueMaterial;
            side20.Material = blueMaterial;
            side21.Material = blueMaterial;
            side22.Material = blueMaterial;
            side23.Material = blueMaterial;
            side24.Material = blueMaterial;

            side25.Material = greenMaterial;
            side26.Material = greenMaterial;
            side27.Material = greenMaterial;
            side28.Material = greenMaterial;
            side29.Material = greenMaterial;
            side30.Material = greenMaterial;

            //adding sides to box sides list
            //sides to each box corresponds with number of addition sides
            sideArray.Add(side1);
            // Only the order of these adds ties a color to an index range; reordering them would
            // recolor every cube, galaxy point and pushpin, since all callers choose colors by
            // index.
            sideArray.Add(side2);
            sideArray.Add(side3);
            sideArray.Add(side4);
            sideArray.Add(side5);
            sideArray.Add(side6);

            sideArray.Add(side7);
            sideArray.Add(side8);
            sideArray.Add(side9);
            sideArray.Add(side10);
            sideArray.Add(side11);
            sideArray.Add(side12);

            sideArray.Add(side13);
            sideArray.Add(side14);
            sideArray.Add(side15);
            sideArray.Add(side16);
            sideArray.Add(side17);
            sideArray.Add(side18);

            sideArray.Add(side19);
            sideArray.Add(side20);
            sideArray.Add(side21);
            sideArray.Add(side22);
            sideArray.Add(side23);
            sideArray.Add(side24);

            sideArray.Add(side25);
            sideArray.Add(side26);
            sideArray.Add(side27);
            sideArray.Add(side28);
            sideArray.Add(side29);
            sideArray.Add(side30);
        }
        

        /// <summary>
        /// Adding sides to each model corresponding to violation thresholds:
        ///         Blue - very high values and the first row
        ///         Purple - a value of 100
        ///         Red - values from 3
        ///         Yellow - values from 2 to below 3
        /// </summary>
        /// <param name="idx"></param>
        private void AddSidesToGroup(int idx)
        {
            // Cube idx reads row idx / 30 and column idx % 30; cube 37, for example, reads column
            // 7 of row 1.
            double value = dataSetArray[idx / (_xunits * _yunits)][idx % (_xunits * _yunits)];
            // The tests run in order: layer 0 and any value from 1,000,000 up take blue, then
            // exactly 100 takes purple though it is also at least 3, then 3 and up red, then 2 up
            // to 3 yellow. So 2.5 gives faces 0 to 5, 7 gives 6 to 11, and 1.5 or a negative value
            // gives none. In view 1, column 0 holds an eight-digit yyyymmdd number, which is above
            // 1,000,000 and so also blue.
            if (value >= 1000000 | (idx / (_xunits * _yunits)) == 0)
            {
                // Blue block, indices 18 to 23, that is 6 × 3 up to 6 × 4 - 1.
                for (int i = _numsides * 3; i <= (_numsides * 4) - 1; i++)
                {
                    modelGroupList[idx].Children.Add(sideArray[i]);
                }
            }
            else if (value == 100)
            {
                // Purple block, indices 12 to 17.
                for (int i = _numsides * 2; i <= (_numsides * 3) - 1; i++)
                {
                    modelGroupList[idx].Children.Add(sideArray[i]);
                }
            }
            else if (value < 1000000 & value >= 3)
            {
                // Red block, indices 6 to 11.
                for (int i = _numsides; i <= (_numsides * 2) - 1; i++)
                {
                    modelGroupList[idx].Children.Add(sideArray[i]);
                }
            }
            else if (value < 3 & value >= 2)
            {
                // Yellow block, indices 0 to 5.
                for (int i = 0; i <= _numsides - 1; i++)
                {
                    modelGroupList[idx].Children.Add(sideArray[i]);
                }
            }
        }

        /// <summary>
        /// Handling Mouse Events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        public void OnModelMouseDown(object sender, MouseEventArgs e)
        {
            // A cube's index in the viewport equals its cube index, so dividing by 30 gives the
            // clicked row: cube 37 belongs to row 1.
            idx = myViewport.Children.IndexOf((ModelUIElement3D)sender) / (_xunits * _yunits);
            if (view == 0)
            {
                // In view 0 column 0 is the worker id; a whole-number double prints without
                // decimals, so the id reads back as the same digits for the per-worker query and
                // the drilldown.
                _workerId = dataSetArray[idx][0].ToString();
            }
            if (view == 1 & idx > 0)
            {
                // In the per-worker view, column 0 is the report date formatted as yyyymmdd (SQL
                // style 112) and read back as a number. For example, 20110918 becomes "09/18/2011"
                // for Convert.ToDateTime. This relies on the current culture reading
                // month/day/year. Row 0, the first layer, is the all-zero row and has no date.
                startDatePicker.SelectedDate = Convert.ToDateTime(dataSetArray[idx][0].ToString().Substring(4, 2) + "/" + dataSetArray[idx][0].ToString().Substring(6, 2) + "/" + dataSetArray[idx][0].ToString().Substring(0, 4));
            }
            // The panel starts with six bold captions, one for each column of the panel rows that
            // follow.
            wrapPanel1.Children.Clear();
            int wbox = 70;
            TextBox tempLabel = new TextBox();
            tempLabel.Text = "Worker" ;
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            wrapPanel1.Children.Add(tempLabel);
            tempLabel = new TextBox();
            tempLabel.Text = "IP1";
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            wrapPanel1.Children.Add(tempLabel);
            tempLabel = new TextBox();
            tempLabel.Text = "IP2";
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            wrapPanel1.Children.Add(tempLabel);
            tempLabel = new TextBox();
            tempLabel.Text = "IP3";
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            wrapPanel1.Children.Add(tempLabel);
            tempLabel = new TextBox();
            tempLabel.Text = "VPN";
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            wrapPanel1.Children.Add(tempLabel);
            tempLabel = new TextBox();
            tempLabel.Text = "DC";
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            // Both lists start empty so that labelList[k] and textboxList[k] line up with
            // hudMapList slot k.
            labelList = new List<TextBox>();
            textboxList = new List<TextBox>();
            wrapPanel1.Children.Add(tempLabel);

            // i steps 0, 6, 12, 18, 24 and stops below 30 - 5 = 25, giving five panel rows of six.
            // Panel row i shows columns 24 - i to 29 - i, so i = 0 shows columns 24 to 29 and i =
            // 24 shows columns 0 to 5, which puts the top grid row of the layer first.
            for (int i = 0; i < (hudMapList.Count - 5); i += _xunits)
            {
                for (int j = 0; j < _xunits; j++)
                {
                    labelList.Add(new TextBox());
                    // The caption comes from slot i + j and the value from column 24 - i + j; for
                    // i = 6, j = 2, slot 8 "Unauth" is paired with column 20.
                    labelList[i + j].Text = hudMapList[i + j];
                    labelList[i + j].Width = wbox;
                    // Borders here: above 10,000,000 blue, from 3 dark red, from 2 yellow,
                    // otherwise the default border. These are not the cube thresholds, where blue
                    // starts at 1,000,000.
                    if (dataSetArray[idx][hudMapList.Count - _xunits - i + j] > 10000000)
                    {
                        labelList[i + j].BorderThickness = new Thickness(2);
                        labelList[i + j].BorderBrush = Brushes.Blue;
                    }

                    else if (dataSetArray[idx][hudMapList.Count - _xunits - i + j] >= 3)
                    {
                        labelList[i + j].BorderThickness = new Thickness(2);
                        labelList[i + j].BorderBrush = Brushes.DarkRed;
                    }
                    else if (dataSetArray[idx][hudMapList.Count - _xunits - i + j] >= 2)
                    {
                        labelList[i + j].BorderThickness = new Thickness(2);
                        labelList[i + j].BorderBrush = Brushes.Yellow;
                    }
                    wrapPanel1.Children.Add(labelList[i + j]);
                }
                for (int j = 0; j < _xunits; j++)
                {
                    textboxList.Add(new TextBox());
                    // The value box shows the same column whose value set the caption's border, so
                    // a caption and the value beneath it always share a border color.
                    textboxList[i + j].Text = dataSetArray[idx][hudMapList.Count - _xunits - i + j].ToString();
                    textboxList[i + j].Width = wbox;
                    // Double-clicking any value opens the drilldown for _workerId, whichever cell
                    // was double-clicked.
                    textboxList[i + j].MouseDoubleClick += new MouseButtonEventHandler(OnHudTextMouseDown);
                    // Only panel rows i = 18 and 24, slots 18 to 29, get tooltips: slot k shows
                    // hudValList[k] and the value of column k + 12. Slot 18, for example, pairs
                    // "LDO+NonAct" with column 30.
                    if (i >= hudMapList.Count - hudValList.Count)
                    {
                        textboxList[i + j].ToolTip = textboxList[i + j].ToolTip + hudValList[i + j] + ":" + dataSetArray[idx][i + j + hudValList.Count].ToString();
                    }
                    if (dataSetArray[idx][hudMapList.Count - _xunits - i + j] > 10000000)
                    {
                        textboxList[i + j].BorderThickness = new Thickness(2);
                        textboxList[i + j].BorderBrush = Brushes.Blue;
                    }

                    else if (dataSetArray[idx][hudMapList.Count - _xunits - i + j] >= 3)
                    {
                        textboxList[i + j].BorderThickness = new Thickness(2);
                        textboxList[i + j].BorderBrush = Brushes.DarkRed;
                    }
                    else if (dataSetArray[idx][hudMapList.Count - _xunits - i + j] >= 2)
                    {
                        textboxList[i + j].BorderThickness = new Thickness(2);
                        textboxList[i + j].BorderBrush = Brushes.Yellow;
                    }
                    wrapPanel1.Children.Add(textboxList[i + j]);
                }
            }
            // The pickers become the range for the next query. In view 1 the start picker was set
            // above, and its change handler has already moved the end picker one day later, so
            // both are read back here.
            startDate = startDatePicker.SelectedDate;
            endDate = endDatePicker.SelectedDate;
        }

        public void OnModelMouseOver(object sender, MouseEventArgs e)
        {
            // A local idx hides the static one, so hovering never changes the selection that
            // clicks store.
            int idx = myViewport.Children.IndexOf((ModelUIElement3D)sender);
            // Cube k = idx % 30 at grid row r = k / 6 and column c = k % 6 maps to panel slot c +
            // 6 × (4 - r), since k + 6 × (4 - 2r) reduces to that. Cube 20 (row 3, column 2) gives
            // slot 8, "Unauth", with column 20's value, the same pairing the click panel shows.
            StatusBlock.Text = hudMapList[idx % (_xunits * _yunits) + _xunits * ((_yunits - 1) + (((idx % (_xunits * _yunits)) / _xunits) * -2))] + ": " + dataSetArray[idx / (_xunits * _yunits)][idx % (_xunits * _yunits)].ToString();
        }

        /// <summary>
        /// Connecting to database, getting data and create data Matrix to plot later
        /// </summary>

        private void GetDataSet(byte dataview)

        {
            try
            {
                // Both lists are replaced before the query runs, and the catch below empties the
                // matrix again, so a failed query leaves no rows and the Count > 0 checks in the
                // callers skip drawing.
                dataSetArray = new List<double[]>(); //Matrix of values
                sumrow = new List<double>(); //Matrix of column sums

                // Both queries select the same 43 columns in the same order, and the panel slots
                // and galaxy columns depend on that order. Only column 0 differs: the worker id
                // for a date range, or the report date as text for one worker's history.
                string sqlCommand = "";
                switch (dataview)
                {
                    case 1:
                        // One worker's rows, newest report date first, so layer 1 and the first
                        // galaxy row hold the latest date.
                        sqlCommand = "SELECT Convert(varchar(10),[ReportDate],112) AS \"Worker_ID\",[Sys1OutPage] AS \"Sys1OutPage\",[Sys2OutPage] AS \"Sys2OutPage\",[Sys3OutPage] AS \"Sys3OutPage\",[VpnOutUl] AS \"VpnOutUl\",[DcOutAct] as \"DcOutAct\",[NTL]+[NonAct] AS \"NTLNonAct\",[Sys1OutDoc] AS \"Sys1OutDoc\",[Sys2OutDoc] AS \"Sys2OutDoc\",[Sys3OutDoc] as \"Sys3OutDoc\", [VpnOutDl] as \"VpnOutDl\",[DcOutSys] as \"DcOutSys\",[NonReg] + [NonTech] as \"NonRegNonTech\",[Sys1OutHrs] as \"Sys1OutHrs\" ,[Sys2OutHrs] as \"Sys2OutHrs\",[Sys3OutHrs] as \"Sys3OutHrs\",[VpnOutHrs] as \"VpnOutHrs\", [DcOutHrs] as \"DcOutHrs\",[SecInc] as \"SecInc\",[Sys1Unauth] as \"Sys1Unauth\",[Sys2Unauth] as \"Sys2Unauth\", [Sys3Unauth] as \"Sys3Unauth\", [VpnUnauth] as \"VpnUnauth\", [Dc Unauth] as \"DcUnauth\",[Admin] as \"Admin\", [Blank2] as \" \",[CC] as \"CC\", [Blank1] as \" \", [VpnOutGeo] as \"OutGeo\", [DcOutChg] as \"OutChg\",[NTL]+[NonAct] AS \"NTLNonActVal\",[Sys1DnctCt] as \"Sys1DnctCt\",[Sys2DnctCt] as \"Sys2DnctCt\",[Sys3DnctCt] as \"Sys3DnctCt\", [VpnDownload] as \"VpnDownload\", [DcSystemCt] as \"DcSystemCt\",[Worker_ID], [Sys1AccessCt] as \"Sys1AccessCt\", [Sys2AccessCt] as \"Sys2AccessCt\",[Sys3AccessCt] as \"Sys3AccessCt\",[VpnUpload] as \"VpnUpload\",[DcAccessCt] as \"DcAccessCt\", 0 as \"Perf\" FROM [Demo_PelsaFen_Reporting].[dbo].[demo_fact_indicator_matrix] WHERE ([Worker_ID]=@workerId) ORDER BY [ReportDate] DESC ";
                        break;
                    default:
                        // All workers with a report date in the range, sorted by the NTL column
                        // with the highest first, so layer 1 holds the highest NTL.
                        sqlCommand = "SELECT [Worker_ID],[Sys1OutPage] AS \"Sys1OutPage\",[Sys2OutPage] AS \"Sys2OutPage\",[Sys3OutPage] AS \"Sys3OutPage\",[VpnOutUl] AS \"VpnOutUl\",[DcOutAct] as \"DcOutAct\",[NTL]+[NonAct] AS \"NTLNonAct\",[Sys1OutDoc] AS \"Sys1OutDoc\",[Sys2OutDoc] AS \"Sys2OutDoc\",[Sys3OutDoc] as \"Sys3OutDoc\", [VpnOutDl] as \"VpnOutDl\",[DcOutSys] as \"DcOutSys\",[NonReg] + [NonTech] as \"NonRegNonTech\",[Sys1OutHrs] as \"Sys1OutHrs\" ,[Sys2OutHrs] as \"Sys2OutHrs\",[Sys3OutHrs] as \"Sys3OutHrs\",[VpnOutHrs] as \"VpnOutHrs\", [DcOutHrs] as \"DcOutHrs\",[SecInc] as \"SecInc\",[Sys1Unauth] as \"Sys1Unauth\",[Sys2Unauth] as \"Sys2Unauth\", [Sys3Unauth] as \"Sys3Unauth\", [VpnUnauth] as \"VpnUnauth\", [Dc Unauth] as \"DcUnauth\",[Admin] as \"Admin\", [Blank2] as \" \",[CC] as \"CC\", [Blank1] as \" \", [VpnOutGeo] as \"OutGeo\", [DcOutChg] as \"OutChg\",[NTL]+[NonAct] AS \"NTLNonActVal\",[Sys1DnctCt] as \"Sys1DnctCt\",[Sys2DnctCt] as \"Sys2DnctCt\",[Sys3DnctCt] as \"Sys3DnctCt\", [VpnDownload] as \"VpnDownload\", [DcSystemCt] as \"DcSystemCt\",[Worker_ID], [Sys1AccessCt] as \"Sys1AccessCt\", [Sys2AccessCt] as \"Sys2AccessCt\",[Sys3AccessCt] as \"Sys3AccessCt\",[VpnUpload] as \"VpnUpload\",[DcAccessCt] as \"DcAccessCt\", 0 as \"Perf\"  FROM [Demo_PelsaFen_Reporting].[dbo].[demo_fact_indicator_matrix] WHERE ([ReportDate] between @startDate AND @endDate) ORDER BY [NTL] DESC ";
                        break;
                }

                // SetHudList must run before the read ends, because the width calculation after
                // the loop divides by hudValList.Count.
                SetHudList();
                

                using SqlConnection con = ReportingConnection();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sqlCommand;
                // All three parameters go on every command, and each query text uses only the ones
                // it names; a null id or date is sent as DBNull.
                cmd.Parameters.AddWithValue("@workerId", (object)_workerId ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@startDate", (object)startDate ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@endDate", (object)endDate ?? DBNull.Value);
                // The query may run for up to 120 seconds before it fails into the catch below.
                cmd.CommandTimeout = 120;

                con.Open();

                using SqlDataReader reader = cmd.ExecuteReader();

                // _xunits briefly holds the full column count, 43, so every stored row keeps all
                // its columns, including the tooltip columns 30 to 41.
                _xunits = reader.FieldCount;

                // The zero row goes in first as row 0. AddSidesToGroup paints its layer blue, and
                // in view 1 the grid click handler skips it because it has no date.
                double[] tempArray = new double[_xunits];
                for (int i = 0; i < _xunits; i++)
                {
                    sumrow.Add(0);
                    tempArray[i] = 0;
                }
                dataSetArray.Add(tempArray);
                // _zunits counts the zero row as well as the data rows read below, so that every
                // row gets its box layer and its galaxy points.
                _zunits = 1;

                while (reader.Read())
                {
                        double[] tempArray2 = new double[_xunits];
                        for (int i = 0; i < _xunits; i++)
                        {
                            if (!(reader[i] == null) & reader[i].ToString()!="")
                            {
                                tempArray2[i] = Convert.ToDouble(reader[i]);
                                sumrow[i] = sumrow[i]+tempArray2[i];
                            }
                            else
                            {
                                tempArray2[i] = 0;
                            }
                        }
                        dataSetArray.Add(tempArray2);
                    // One layer and one galaxy row per result row, counted on top of the zero row.
                    _zunits++;
                }

                con.Close();
                // Back to the grid width: (43 - 12) / 5 = 6 with the remainder dropped, so each
                // layer uses the first 6 × 5 = 30 columns.
                _xunits = (_xunits - hudValList.Count) / _yunits;
            }
            catch (Exception err)
            {
                // A failure anywhere leaves no rows and shows the error text in a message box; the
                // callers then skip drawing and keep the old scene.
                dataSetArray = new List<double[]>();
                MessageBox.Show(err.Message);
            }
        }


        //Creating heads up display - mapping each hud to its position
        private void SetHudList()
        {
            // Both maps are cleared first because Dictionary.Add throws on a key that is already
            // present, and this runs on every query.
            hudMapList.Clear();

            // Slots 0 to 5 caption columns 24 to 29 and slots 24 to 29 caption columns 0 to 5,
            // matching the reversed value order in the click and hover handlers.
            hudMapList.Add(0, "Admin");
            hudMapList.Add(1, "");
            hudMapList.Add(2, "CC");
            hudMapList.Add(3, "");
            hudMapList.Add(4, "OutGeo");
            hudMapList.Add(5, "OutChg");
            hudMapList.Add(6, "SecInc");
            hudMapList.Add(7, "Unauth");
            hudMapList.Add(8, "Unauth");
            hudMapList.Add(9, "Unauth");
            hudMapList.Add(10, "VpnUnauth");
            hudMapList.Add(11, "Unauth");
            hudMapList.Add(12, "NonReg/NonTech");
            hudMapList.Add(13, "OutHrs");
            hudMapList.Add(14, "OutHrs");
            hudMapList.Add(15, "OutHrs");
            hudMapList.Add(16, "VpnOutHrs");
            hudMapList.Add(17, "OutHrs");
            hudMapList.Add(18, "LDO/NonAct");
            hudMapList.Add(19, "OutDoc");
            hudMapList.Add(20, "OutDoc");
            hudMapList.Add(21, "OutDoc");
            hudMapList.Add(22, "VpnOutDl");
            hudMapList.Add(23, "OutSys");
            hudMapList.Add(24, "ID");
            hudMapList.Add(25, "OutAccess");
            hudMapList.Add(26, "OutAccess");
            hudMapList.Add(27, "OutAccess");
            hudMapList.Add(28, "VpnOutUl");
            hudMapList.Add(29, "OutAct");

            hudValList.Clear();
            // The twelve keys, 18 to 29, are the slots that get tooltips; the count, 12, also sets
            // how many trailing columns GetDataSet leaves out of the grid width.
            hudValList.Add(18, "LDO+NonAct");
            hudValList.Add(19, "Distinct Ct");
            hudValList.Add(20, "Distinct Ct");
            hudValList.Add(21, "Distinct Ct");
            hudValList.Add(22, "Download");
            hudValList.Add(23, "System Ct");
            hudValList.Add(24, "ID");
            hudValList.Add(25, "Access Ct");
            hudValList.Add(26, "Access Ct");
            hudValList.Add(27, "Access Ct");
            hudValList.Add(28, "Upload");
            hudValList.Add(29, "Access Ct");
    
        }

        //Mouse event handler for each 3D button

        private void RestoreCameraPose()
        {
            // Removing the animations lets each property fall back to its base value, which still
            // holds the pose from before the flight. Setting the stored pose then puts the camera
            // where the last flight ends, so a nudge during a flight first jumps to that flight's
            // end.
            myPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, null);
            myPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, null);
            myPCamera.Position = campos;
            myPCamera.LookDirection = camlook;
        }

        private void CamXPlus_Click(object sender, RoutedEventArgs e)
        {
            RestoreCameraPose();
            // Steps 0.5 along world X from the restored pose and stores the result, so the next
            // flight starts From here; the other position buttons do the same on their own axis.
            myPCamera.Position = new Point3D(myPCamera.Position.X + 0.5, myPCamera.Position.Y, myPCamera.Position.Z);
            campos = myPCamera.Position;
        }

        private void CamXMinus_Click(object sender, RoutedEventArgs e)
        {
            RestoreCameraPose();
            myPCamera.Position = new Point3D(myPCamera.Position.X - 0.5, myPCamera.Position.Y, myPCamera.Position.Z);
            campos = myPCamera.Position;
        }

        private void CamYPlus_Click(object sender, RoutedEventArgs e)
        {
            RestoreCameraPose();
            myPCamera.Position = new Point3D(myPCamera.Position.X, myPCamera.Position.Y + 0.5, myPCamera.Position.Z);
            campos = myPCamera.Position;
        }

        private void CamYMinus_Click(object sender, RoutedEventArgs e)
        {
            RestoreCameraPose();
            myPCamera.Position = new Point3D(myPCamera.Position.X, myPCamera.Position.Y - 0.5, myPCamera.Position.Z);
            campos = myPCamera.Position;
        }

        private void CamZPlus_Click(object sender, RoutedEventArgs e)
        {
            RestoreCameraPose();
            myPCamera.Position = new Point3D(myPCamera.Position.X, myPCamera.Position.Y, myPCamera.Position.Z + 0.5);
            campos = myPCamera.Position;
        }

        private void CamZMinus_Click(object sender, RoutedEventArgs e)
        {
            RestoreCameraPose();
            myPCamera.Position = new Point3D(myPCamera.Position.X, myPCamera.Position.Y, myPCamera.Position.Z - 0.5);
            campos = myPCamera.Position;
        }

        private void EyeXPlus_Click(object sender, RoutedEventArgs e)
        {
            RestoreCameraPose();
            // Adds 0.5 to the X of the look direction. That is a direction, not a target point, so
            // the view turns while the camera stays where it is.
            myPCamera.LookDirection = new Vector3D(myPCamera.LookDirection.X+0.5, myPCamera.LookDirection.Y, myPCamera.LookDirection.Z);
            camlook = myPCamera.LookDirection;
        }

        private void EyeYPlus_Click(object sender, RoutedEventArgs e)
        {
            
           
            // Before any boxes are drawn there is nothing to travel across, and the camera stays.
            if (_vertices == 0)
            {
                return;
            }
            if (myPCamera.HasAnimatedProperties)
            {
                myPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, null);
                myPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, null);

            }
            // The camera sweeps over _acrossmillis milliseconds (7000) from the stored pose to the
            // opposite side of the grid.
            Vector3DAnimation vectorAnimation = new Vector3DAnimation(new Vector3D(-10, -5, -3), new Duration(TimeSpan.FromMilliseconds(_acrossmillis)));
            Point3DAnimation pointAnimation = new Point3DAnimation(new Point3D(10, 5, 2.8), new Duration(TimeSpan.FromMilliseconds(_acrossmillis)));
            // From is the stored pose, not the current animated value, so a sweep started during
            // another flight begins at that flight's end.
            vectorAnimation.From = camlook;
            pointAnimation.From = campos;
            myPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, pointAnimation);
            myPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, vectorAnimation);
            // Stored as the target at once, so nudges and later flights start from the far side
            // even if this flight is cut short.
            campos = new Point3D(10, 5, 2.8);
            camlook = new Vector3D(-10, -5, -3);
     
                     
        }

        private void EyeZPlus_Click(object sender, RoutedEventArgs e)
        {
            // The last box's own translation is its grid position, taken from Children[0] as built
            // in DrawSomeModels. Before any boxes are drawn there is none, and the camera stays.
            if (_vertices == 0)
            {
                return;
            }
            // The last cube's translation; the rotation handlers only replace children 1 to 3, so
            // this is the unrotated grid position. With 10 data rows, cube 329 is last, at (0.6,
            // 0.48, -5), and the camera flies to (8, 5, -10).
            var centerOfItem =  transformGroupList[_vertices - 1].Children[0].Value;
            Point3D point =
                new Point3D(centerOfItem.OffsetX, centerOfItem.OffsetY, centerOfItem.OffsetZ);
            if (myPCamera.HasAnimatedProperties)
            {
                myPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, null);
                myPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, null);

            }
            Vector3DAnimation vectorAnimation = new Vector3DAnimation(new Vector3D(-8, -5, 7.8), new Duration(TimeSpan.FromMilliseconds(_acrossmillis)));
            Point3DAnimation pointAnimation = new Point3DAnimation(new Point3D(8, 5, point.Z - 5), new Duration(TimeSpan.FromMilliseconds(_acrossmillis)));
            vectorAnimation.From = camlook;
            pointAnimation.From = campos;
            myPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, pointAnimation);
            myPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, vectorAnimation);
            campos = new Point3D(8, 5, point.Z - 5);
            camlook = new Vector3D(-8, -5, 7.8);
     
        }

        private void EyeXMinus_Click(object sender, RoutedEventArgs e)
        {
            // Same step as EyeXPlus in the other direction: 0.5 off the X of the look direction
            // after the restore.
            RestoreCameraPose();
            myPCamera.LookDirection = new Vector3D(myPCamera.LookDirection.X - 0.5, myPCamera.LookDirection.Y, myPCamera.LookDirection.Z);
            camlook = myPCamera.LookDirection;
        }

        private void EyeYMinus_Click(object sender, RoutedEventArgs e)
        {
            // No drawn cubes are needed here, since the start pose is fixed and no cube position
            // is read.
            myPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, null);
            myPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, null);
            // This returns to the initial position set in DrawSomeModels, (-10, 5, 3), over
            // _endmillis milliseconds.
            Vector3DAnimation vectorAnimation = new Vector3DAnimation(new Vector3D(10, -5, -5.8), new Duration(TimeSpan.FromMilliseconds(_endmillis)));
            Point3DAnimation pointAnimation = new Point3DAnimation(new Point3D(-10, 5, 3), new Duration(TimeSpan.FromMilliseconds(_endmillis)));
            vectorAnimation.From = camlook;
            pointAnimation.From = campos;
            myPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, pointAnimation);
            myPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, vectorAnimation);
            campos = new Point3D(-10, 5, 3);
            camlook = new Vector3D(10, -5, -5.8);
        }

        //Travel all the way to end 
        private void EndTravel_Click(object sender, RoutedEventArgs e)
        {
            if (_vertices == 0)
            {
                return;
            }
            // For the same 10 rows the target is (0.6 - 10, 0.48 + 5, -5 + 5.8 - 10) = (-9.4,
            // 5.48, -9.2), looking along (10, -5, 5.8), reached after 15 seconds.
            var centerOfItem = transformGroupList[_vertices - 1].Children[0].Value;
            Point3D point =
                new Point3D(centerOfItem.OffsetX, centerOfItem.OffsetY, centerOfItem.OffsetZ);
            myPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, null);
            myPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, null);
            Vector3DAnimation vectorAnimation = new Vector3DAnimation(new Vector3D(10, -5, 5.8), new Duration(TimeSpan.FromMilliseconds(_endmillis)));
            Point3DAnimation pointAnimation = new Point3DAnimation(new Point3D(point.X -10 , point.Y + 5, point.Z + 5.8 - 10), new Duration(TimeSpan.FromMilliseconds(_endmillis)));            
            vectorAnimation.From = camlook;
            pointAnimation.From = campos;
            myPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, pointAnimation);
            myPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, vectorAnimation);
            campos = new Point3D(point.X - 10, point.Y + 5, point.Z + 5.8 - 10);
            camlook = new Vector3D(10, -5, 5.8);
        }

        private void RotXPlus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGroupList.Count; i++)
            {
                // Replaces child 1, the X rotation, with one 5 degrees further, reading the old
                // angle through casts that assume the stack built in DrawSomeModels. Each group
                // translates before it rotates, so every cube turns about the world origin and the
                // grid turns as one body.
                transformGroupList[i].Children[1] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), ((AxisAngleRotation3D)((RotateTransform3D)transformGroupList[i].Children[1]).Rotation).Angle + 5));
            }
        }

        private void RotXMinus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGroupList.Count; i++)
            {
                // Same as the X step above, 5 degrees back.
                transformGroupList[i].Children[1] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), ((AxisAngleRotation3D)((RotateTransform3D)transformGroupList[i].Children[1]).Rotation).Angle - 5));
            }
        }

        private void RotYPlus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGroupList.Count; i++)
            {
                // Child 2, the Y rotation, in 5-degree steps.
                transformGroupList[i].Children[2] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), ((AxisAngleRotation3D)((RotateTransform3D)transformGroupList[i].Children[2]).Rotation).Angle + 5));
            }
        }

        private void RotYMinus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGroupList.Count; i++)
            {
                transformGroupList[i].Children[2] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), ((AxisAngleRotation3D)((RotateTransform3D)transformGroupList[i].Children[2]).Rotation).Angle - 5));
            }
        }

        private void RotZPlus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGroupList.Count; i++)
            {
                // Child 3, the Z rotation, turns in 15-degree steps, three times the X and Y
                // steps.
                transformGroupList[i].Children[3] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), ((AxisAngleRotation3D)((RotateTransform3D)transformGroupList[i].Children[3]).Rotation).Angle + 15));
            }
        }

        private void RotZMinus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGroupList.Count; i++)
            {
                transformGroupList[i].Children[3] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), ((AxisAngleRotation3D)((RotateTransform3D)transformGroupList[i].Children[3]).Rotation).Angle - 15));
            }
        }

        //Getting Data Functions

        private void GetDataBtn_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag picks the action: "galaxy" draws a date range as points,
            // "galaxy_id" one worker's history as points, and any other tag a date range as the
            // cube grid.
            Button btn = (Button)sender;
            String name = btn.Tag.ToString();
            switch (name)
            {
                case "galaxy":
                    
                    startDate = GalaxyStartDatePicker.SelectedDate;
                    endDate = GalaxyEndDatePicker.SelectedDate;        
                    view = 0;
                    GetDataSet(view);
                    // An empty matrix means GetDataSet failed, so the panel and the old scene are
                    // left alone.
                    if (dataSetArray.Count > 0)
                    {
                        GalaxywrapPanel1.Children.Clear();
                        DrawGalaxyModel();
                    }
                    break;
                case "galaxy_id":
                    startDate = GalaxyStartDatePicker.SelectedDate;
                    endDate = GalaxyEndDatePicker.SelectedDate;
                    // A blank box keeps the previous _workerId, so the last clicked or chosen
                    // worker is queried.
                    if (GalaxySearchParamBox.Text != "")
                    {
                        _workerId = GalaxySearchParamBox.Text;
                    }
                    view = 1;
                    GetDataSet(view);
                    // Cleared after each query, so a following press with a blank box reuses the
                    // id just queried.
                    GalaxySearchParamBox.Text = "";
                    if (dataSetArray.Count > 0)
                    {
                        DrawGalaxyModel();
                    }
                    break;
                default:
                    startDate = startDatePicker.SelectedDate;
                    endDate = endDatePicker.SelectedDate;
                    view = 0;
                    GetDataSet(view);

                    if (dataSetArray.Count > 0)
                    {
                        wrapPanel1.Children.Clear();
                        DrawSomeModels();
                    }
                    break;
            }
        }


        private void GetIdDataBtn_Click(object sender, RoutedEventArgs e)
        {
            // A per-worker query from the grid tab's search box; the Tag then picks the scene that
            // draws it, as in GetDataBtn_Click.
            startDate = startDatePicker.SelectedDate;
            endDate = endDatePicker.SelectedDate;
            if (SearchParamBox.Text != "")
            {
                _workerId = SearchParamBox.Text;
            }
            view = 1;
            GetDataSet(view);
            SearchParamBox.Text = "";
            if (dataSetArray.Count > 0)
            {
                Button btn = (Button)sender;
                String name = btn.Tag.ToString();
                switch (name)
                {
                    case "galaxy":
                        DrawGalaxyModel();
                        break;
                    default:
                        DrawSomeModels();
                        break;
                }
            }
        }

        private void startDatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (startDatePicker.SelectedDate.HasValue)
            {
                // A new start date sets the end to the next day, so a query covers one day unless
                // the end is changed. It also fires when a click in view 1 sets the start picker
                // from a row's date.
                endDatePicker.SelectedDate = startDatePicker.SelectedDate.Value.AddDays(1);
            }
        }

        private void GalaxyStartDatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (GalaxyStartDatePicker.SelectedDate.HasValue)
            {
                // Same one-day default for the galaxy tab's pickers.
                GalaxyEndDatePicker.SelectedDate = GalaxyStartDatePicker.SelectedDate.Value.AddDays(1);
            }
        }

        //Drilldown from the heads up display to the worker details

        public void OnHudTextMouseDown(object sender, MouseEventArgs e)
        {

            tabItem2.IsSelected = true;
            // "id" must be in argsPq before getWorkerData, which reads it, and "email" can only
            // follow that call, because the call sets _email.
            argsPq.Clear();
            argsPq.Add("id", _workerId);
            statusLabel.Clear();
            statusLabel.Text = getWorkerData();
            argsPq.Add("email", _email);
            // An empty case label means no case is chosen, so until a case is created or picked
            // only the "createcase" button passes the checks in CaseButton_Click.
            CaseLabel1.Content = "";
            CaseLabel2.Content = _workerId;
            tabItem3.IsSelected = true;

        }

        private void label1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            MessageBox.Show("Feature disabled in demo version");

        }


        private string getWorkerData()
        {
            using SqlConnection con = ReportingConnection();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "[dbo].[Employee_Drilldown_v2]";
            // The id must parse as an int, otherwise the parse throws; an id that came from a
            // whole-number double prints as plain digits, such as 12345.
            cmd.Parameters.AddWithValue("worker_id", int.Parse(argsPq["id"]));
            cmd.CommandTimeout = 120;
            con.Open();
            using SqlDataReader reader = cmd.ExecuteReader();
            string returnString = "";
            while (reader.Read())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Every field of every row is added to the text on its own line; a null field
                    // adds an empty line.
                    returnString = returnString + reader[i] + "\n";
                }
                // Takes column 3 of the last row read; with no rows _email keeps its earlier
                // value.
                _email = reader[3].ToString();
            }
            con.Close();
            return returnString;
        }   

        private void PasteFromStatus_Click(object sender, RoutedEventArgs e)
        {
            // Appends the drilldown text to the notes, which are saved with the next case button
            // press.
            NotesBox.Text += statusLabel.Text;
        }

        private void label3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            MessageBox.Show("Feature disabled in demo version");
        }


        /// <summary>
        /// 
        /// CASE MANAGEMENT
        /// 
        /// </summary>

        private void CaseButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag is the status that it records on the case.
            string status = ((Button)sender).Tag.ToString();
            // Convert.ToString turns a null label into an empty string, so "no case" is tested by
            // comparing with the empty string.
            string caseId = Convert.ToString(CaseLabel1.Content);
            // argsPq gets the email last, once OnHudTextMouseDown has read the worker's details.
            if (status == "createcase" & !argsPq.ContainsKey("email"))
            {
                WorkflowStatusLabel.Text = "No worker to open a case for: double-click a value in the heads up display first.";
            }
            else if (status != "createcase" & caseId == "")
            {
                WorkflowStatusLabel.Text = "No case chosen: create a case or double-click one in the list.";
            }
            else
            {
                using SqlConnection con = ReportingConnection();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.CommandType = CommandType.Text;
                switch (status)
                {
                    case "createcase":
                        // OUTPUT INSERTED returns the new Case_ID, which ExecuteScalar below reads
                        // as its single value.
                        cmd.CommandText = "INSERT INTO [dbo].[demo_case] ([Worker_ID], [Email], [Status], [Notes], [Updated]) OUTPUT INSERTED.[Case_ID] VALUES (@workerId, @email, @status, @notes, @updated)";
                        cmd.Parameters.AddWithValue("@workerId", int.Parse(argsPq["id"]));
                        // A null email is stored as NULL.
                        cmd.Parameters.AddWithValue("@email", (object)argsPq["email"] ?? DBNull.Value);
                        break;
                    case "takecase":
                    case "releasecase":
                        // Take Case makes the Windows user the investigator, and Release Case clears it.
                        cmd.CommandText = "UPDATE [dbo].[demo_case] SET [Investigator] = @investigator, [Status] = @status, [Notes] = @notes, [Updated] = @updated WHERE [Case_ID] = @caseId";
                        // Environment.UserName is the Windows account name the program runs under.
                        cmd.Parameters.AddWithValue("@investigator", status == "takecase" ? (object)Environment.UserName : DBNull.Value);
                        break;
                    default:
                        // Any other Tag only records itself as the status, with the notes and the
                        // time.
                        cmd.CommandText = "UPDATE [dbo].[demo_case] SET [Status] = @status, [Notes] = @notes, [Updated] = @updated WHERE [Case_ID] = @caseId";
                        break;
                }
                // @caseId is added for every command; the insert leaves it out of its column list
                // and ignores it.
                cmd.Parameters.AddWithValue("@caseId", caseId);
                cmd.Parameters.AddWithValue("@status", status);
                // Notes come from the box as they stand, replacing what the row held before.
                cmd.Parameters.AddWithValue("@notes", NotesBox.Text);
                // Updated is stamped with local time.
                cmd.Parameters.AddWithValue("@updated", DateTime.Now);
                cmd.CommandTimeout = 120;
                con.Open();
                if (status == "createcase")
                {
                    // The new id goes into the label, so the next presses act on this case without
                    // choosing it from the list.
                    caseId = cmd.ExecuteScalar().ToString();
                    CaseLabel1.Content = caseId;
                }
                else
                {
                    cmd.ExecuteNonQuery();
                }
                con.Close();
                // Shows the Tag text itself, for example "Case 42: takecase".
                WorkflowStatusLabel.Text = "Case " + caseId + ": " + status;
            }
            // Runs on every press, including presses stopped by the checks, so the list shows the
            // table as it now stands.
            LoadCases();
        }

        private void caseDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a row chooses a case: a double-click on the headers or below the rows finds none.
            DataGridRow row = ItemsControl.ContainerFromElement(caseDataGrid, (DependencyObject)e.OriginalSource) as DataGridRow;
            if (row == null)
            {
                return;
            }
            // The item is a DataRowView because LoadCases binds the grid to a DataTable's view.
            DataRowView chosen = (DataRowView)row.Item;
            CaseLabel1.Content = chosen["Case_ID"].ToString();
            CaseLabel2.Content = chosen["Worker_ID"].ToString();
            _workerId = chosen["Worker_ID"].ToString();
            // argsPq gets both keys from the chosen row, so "createcase" can now open another case
            // for the same worker without a drilldown first.
            argsPq.Clear();
            argsPq.Add("id", _workerId);
            argsPq.Add("email", chosen["Email"].ToString());
            // The notes box is overwritten with the chosen case's notes, discarding any unsaved
            // text in it.
            NotesBox.Text = chosen["Notes"].ToString();
            // A null investigator prints as empty text.
            WorkflowStatusLabel.Text = "Case " + chosen["Case_ID"] + ": " + chosen["Status"] + ", investigator: " + chosen["Investigator"];
        }

        //Every case, newest first
        private void LoadCases()
        {
            using SqlConnection con = ReportingConnection();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;
            // Every case, newest first, since case ids are ordered descending.
            cmd.CommandText = "SELECT [Case_ID], [Worker_ID], [Email], [Investigator], [Status], [Notes], [Updated] FROM [dbo].[demo_case] ORDER BY [Case_ID] DESC";
            cmd.CommandTimeout = 120;
            con.Open();
            DataTable cases = new DataTable();
            // DataTable.Load reads the whole result before the connection closes, so the grid
            // binds to rows held in memory.
            cases.Load(cmd.ExecuteReader());
            con.Close();
            caseDataGrid.ItemsSource = cases.DefaultView;
        }

        private SqlConnection ReportingConnection()
        {
            // Only the server comes from the Database app setting. The login uses the Windows
            // account (SSPI), with a 120-second connect timeout and a pool of 10 to 100
            // connections per distinct connection string; a missing setting makes ToString throw a
            // NullReferenceException.
            return new SqlConnection("Data Source=" + ConfigurationManager.AppSettings["Database"].ToString() + ";Database='Demo_PelsaFen_Reporting';Persist Security Info=False;Integrated Security=SSPI; Connect Timeout=120;Min Pool Size = 10; Max Pool Size = 100");
        }

        /// <summary>
        /// Drilldown data handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo dinfo =
            new DirectoryInfo(ConfigurationManager.AppSettings["DrilldownDirectory"].ToString());
            List<string> fileNames = new List<string>();
            // Lists file names only, without their directory; the open handler rebuilds the path
            // from the same setting.
            foreach (FileInfo file in dinfo.GetFiles())
            {
                fileNames.Add(file.Name);
            }
            DrilldownGrid.ItemsSource = fileNames;
        }

        private void DrilldownGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on the list with no file chosen opens nothing.
            if (DrilldownGrid.SelectedItem == null)
            {
                return;
            }
            using StreamReader iostream = new StreamReader(ConfigurationManager.AppSettings["DrilldownDirectory"].ToString() + DrilldownGrid.SelectedItem.ToString());
            // The setting and the file name are joined with no separator added, so the setting has
            // to end with one for the path to reach the file.
            ObservableCollection<Record> aRecords = new ObservableCollection<Record>();
            while (!iostream.EndOfStream)
            {
                string line = iostream.ReadLine();
                // Splits at every comma with no handling of quotes, so a quoted field holding a
                // comma becomes two fields.
                string[] stringArray = line.Split(new char[] { ',' });
                Record aRecord = new Record();
                for (int i = 0; i < stringArray.Length; i++)
                {
                    // Each field is stored in its position, and the column bindings below read it
                    // by that same position in Properties.
                    aRecord.Properties.Add(new Property(i.ToString(), stringArray[i]));
                }
                aRecords.Add(aRecord);
            }

            // The first line of the file supplies the column headers only. An empty file makes this
            // index throw.
            ObservableCollection<Property> dynamicCols = aRecords[0].Properties;
            drilldownDataGrid.Columns.Clear();
            // Columns follow the header line's field count; fields past that count on later lines
            // get no column.
            for (int i = 0; i < dynamicCols.Count; i++)
            {
                // Binds column i to the Value of the i-th property of each record, the same index
                // the header used.
                Binding b = new Binding(string.Format("Properties[{0}].Value", i));
                drilldownDataGrid.Columns.Add(new DataGridTextColumn() { Header = dynamicCols[i].Value, Binding = b });
            }
            // The header record is removed so it is not shown again as a data row.
            aRecords.RemoveAt(0);
            drilldownDataGrid.ItemsSource = aRecords;
        }


        /// <summary>
        ///  Alternative HUD for Galaxy Model
        /// </summary>

        private void DrawGalaxyModel()
        {
            // One point for each of columns 1 to 5 of every row: _series is 6 - 1 = 5, and column
            // 0, the id or date, is skipped.
            _series = _xunits-1;

            // Any child of GalaxyViewGrid beyond the first is taken to be the viewport of the
            // previous galaxy draw.
            if (GalaxyViewGrid.Children.Count > 1)
            {
                GalaxyViewGrid.Children.Remove(GalaxyViewport);
            }
            //Making new viewport
            GalaxyViewport = new Viewport3D();
            GalaxyViewport.Name = "GalaxyViewport";
            
            allGalaxyModels = new System.Windows.Media.Media3D.Model3DGroup();
            ModelVisual3D visual3DContainer = new ModelVisual3D();
            //GalaxyTransformGroupList - setup transformations everytime the play button is pressed
            transformGalaxyGroupList = new List<Transform3DGroup>();
            modelGalaxyGroupList = new List<Model3DGroup>();
            modelGalaxyUIList = new List<ModelUIElement3D>();

            //Setup camera
            GalaxyPCamera.FarPlaneDistance = 100;
            GalaxyPCamera.NearPlaneDistance = 0.0;
            GalaxyPCamera.FieldOfView = 45;
            // The camera starts at (-25, 1, -20) and is aimed past the origin: the +5 on Z makes
            // LookDirection (25, -1, 25).
            GalaxyPCamera.Position = new Point3D(-25, 1, -20);
            Point3D lookatPoint = new Point3D(0, 0, 0);
            GalaxyPCamera.LookDirection = new Vector3D(lookatPoint.X - GalaxyPCamera.Position.X,
                                                        lookatPoint.Y - GalaxyPCamera.Position.Y,
                                                            lookatPoint.Z - GalaxyPCamera.Position.Z+5);
            galcampos = GalaxyPCamera.Position;
            galcamlook = GalaxyPCamera.LookDirection;
            GalaxyPCamera.UpDirection = new Vector3D(0, 0.2, 0);
            //Setup lighting
            GalaxyDLight.Color = Colors.White;
            GalaxyDLight.Direction = new Vector3D(-3, -4, -5);
            GalaxyAmbLight.Color = Colors.White;

            // Only the yellow, red, purple and blue faces get their meshes here; those are the
            // colors AddSidesToGalaxyGroup uses.
            side1.Geometry = meshGeoList[0];
            side2.Geometry = meshGeoList[1];
            side3.Geometry = meshGeoList[2];
            side4.Geometry = meshGeoList[3];
            side5.Geometry = meshGeoList[4];
            side6.Geometry = meshGeoList[5];

            side7.Geometry = meshGeoList[0];
            side8.Geometry = meshGeoList[1];
            side9.Geometry = meshGeoList[2];
            side10.Geometry = meshGeoList[3];
            side11.Geometry = meshGeoList[4];
            side12.Geometry = meshGeoList[5];

            side13.Geometry = meshGeoList[0];
            side14.Geometry = meshGeoList[1];
            side15.Geometry = meshGeoList[2];
            side16.Geometry = meshGeoList[3];
            side17.Geometry = meshGeoList[4];
            side18.Geometry = meshGeoList[5];

            side19.Geometry = meshGeoList[0];
            side20.Geometry = meshGeoList[1];
            side21.Geometry = meshGeoList[2];
            side22.Geometry = meshGeoList[3];
            side23.Geometry = meshGeoList[4];
            side24.Geometry = meshGeoList[5];


            //initialize new list of model groups
            //each group is a box with its own transformations, sides, and component boxes
            try
            {
                // _zunits counts the zero row too, so 10 data rows give 11 × 5 = 55 points.
                for (int i = 0; i < _zunits * _series; i++)
                {
                    modelGalaxyGroupList.Add(new Model3DGroup());
                    transformGalaxyGroupList.Add(new Transform3DGroup());
                    modelGalaxyUIList.Add(new ModelUIElement3D());
                }
            }
            catch (Exception)
            {
            }

            //applying local transforms

            double xpos, ypos, zpos;
            for (int i = 0; i < _zunits * _series; i++)
            {
                // Point i uses row i / 5 and series s = i % 5. Its radius is column s + 1, its
                // first angle input is π/4 times column s + 13 and its second is π/8 times column
                // s + 7; for s = 0 those are columns 1, 13 and 7.
                xpos = dataSetArray[i / _series][(i % _series) + 1];
                ypos = (Math.PI * 0.25) * dataSetArray[i / _series][(i % _series) + 1 + 2*_xunits];
                zpos = (Math.PI * 0.125) * dataSetArray[i / _series][(i % _series) + 1 + _xunits];
                // Spherical to Cartesian with the angles 1 - ypos and 1 - zpos. A radius of 2 with
                // both other columns 0 lands at (2 sin 1 cos 1, 2 sin² 1, 2 cos 1), about (0.91,
                // 1.42, 1.08); a radius of 0, as in the zero row, lands at the origin.
                transformGalaxyGroupList[i].Children.Add(new TranslateTransform3D(xpos * Math.Sin(1-ypos) * Math.Cos(1-zpos), xpos * Math.Sin(1 - ypos) * Math.Sin(1-zpos), xpos * Math.Cos(1-ypos)));
                // The same placeholder rotations and scale as the grid, replaced by the galaxy
                // rotation handlers by child position.
                transformGalaxyGroupList[i].Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), 0)));
                transformGalaxyGroupList[i].Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0)));
                transformGalaxyGroupList[i].Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0)));
                transformGalaxyGroupList[i].Children.Add(new ScaleTransform3D(1, 1, 1));
            }


            //initialize and adding sides to corresponding boxes
            for (int i = 0; i < _zunits * _series; i++)
            {
                // AddSidesToGalaxyGroup may add no faces, which leaves that point invisible but
                // keeps its index.
                AddSidesToGalaxyGroup(i);
                modelGalaxyUIList[i].Model = modelGalaxyGroupList[i];
                modelGalaxyUIList[i].Transform = transformGalaxyGroupList[i];
                modelGalaxyUIList[i].MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnGalaxyModelMouseDown);
                allGalaxyModels.Children.Add(modelGalaxyGroupList[i]);
            }


            //Setting each box (each containing many sides) to its position
            for (int i = 0; i < modelGalaxyUIList.Count; i++)
            {
                // Points are added first, so a point's index in GalaxyViewport.Children equals its
                // point index, which the galaxy click handler relies on.
                GalaxyViewport.Children.Add(modelGalaxyUIList[i]);
            }

            //Adding all boxes to model
            allGalaxyModels.Children.Add(GalaxyAmbLight);
            //Adding transformation everytime new model is created 
            GalaxyRotateTransform = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 0), 0));
            allGalaxyModels.Transform = GalaxyRotateTransform;

            //Adding model to viewport
            GalaxyViewport.Camera = GalaxyPCamera;
            visual3DContainer.Content = allGalaxyModels;
            GalaxyViewport.Children.Add(visual3DContainer);
            GalaxyViewGrid.Children.Add(GalaxyViewport);
        }

        private void AddSidesToGalaxyGroup(int idx)
        {
            // Series s is drawn when any of its columns s + 1, s + 7 or s + 13, the same columns
            // that place it, is above 2. Series 0 is yellow, 1 purple, 2 red and 3 blue, matching
            // the caption backgrounds in the galaxy panel; series 4 has no branch and gets no
            // faces, and neither does the zero row, whose values are all 0.
            if ((idx % _series) == 0)
            {
                if (dataSetArray[idx / _series][1] > 2 | dataSetArray[idx / _series][7] > 2 | dataSetArray[idx / _series][13] > 2 )
                {
                    for (int i = 0; i <= _numsides - 1; i++)
                    {
                        modelGalaxyGroupList[idx].Children.Add(sideArray[i]);
                    }
                }
            }
            else if ((idx % _series) == 1)
            {
                if (dataSetArray[idx / _series][2] > 2 | dataSetArray[idx / _series][8] > 2 | dataSetArray[idx / _series][14] > 2 )
                {
                    for (int i = _numsides * 2; i <= (_numsides * 3) - 1; i++)
                    {
                        modelGalaxyGroupList[idx].Children.Add(sideArray[i]);
                    }
                }
            }
            else if ((idx % _series) == 2)
            {
                if (dataSetArray[idx / _series][3] > 2 | dataSetArray[idx / _series][9] > 2 | dataSetArray[idx / _series][15] > 2 )
                {
                    for (int i = _numsides; i <= _numsides * 2 - 1; i++)
                    {
                        modelGalaxyGroupList[idx].Children.Add(sideArray[i]);
                    }
                }
            }
            else if ((idx % _series) == 3)
            {
                if (dataSetArray[idx / _series][4] > 2 | dataSetArray[idx / _series][10] > 2 | dataSetArray[idx / _series][16] > 2 )
                {
                    for (int i = _numsides * 3; i <= (_numsides * 4) - 1; i++)
                    {
                        modelGalaxyGroupList[idx].Children.Add(sideArray[i]);
                    }
                }
            }
        }

        private void RestoreGalaxyCameraPose()
        {
            // The same fall-back-then-set steps as RestoreCameraPose, applied to the galaxy camera
            // and its stored pose.
            GalaxyPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, null);
            GalaxyPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, null);
            GalaxyPCamera.Position = galcampos;
            GalaxyPCamera.LookDirection = galcamlook;
        }

        private void GalaxyCamXPlus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            GalaxyPCamera.Position = new Point3D(GalaxyPCamera.Position.X + 0.5, GalaxyPCamera.Position.Y, GalaxyPCamera.Position.Z);
            // Unlike the grid nudges, these also store the look direction, which is unchanged
            // here.
            galcampos = GalaxyPCamera.Position;
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyCamXMinus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            GalaxyPCamera.Position = new Point3D(GalaxyPCamera.Position.X - 0.5, GalaxyPCamera.Position.Y, GalaxyPCamera.Position.Z);
            galcampos = GalaxyPCamera.Position;
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyCamYPlus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            GalaxyPCamera.Position = new Point3D(GalaxyPCamera.Position.X, GalaxyPCamera.Position.Y + 0.5, GalaxyPCamera.Position.Z);
            galcampos = GalaxyPCamera.Position;
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyCamYMinus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            GalaxyPCamera.Position = new Point3D(GalaxyPCamera.Position.X, GalaxyPCamera.Position.Y - 0.5, GalaxyPCamera.Position.Z);
            galcampos = GalaxyPCamera.Position;
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyCamZPlus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            GalaxyPCamera.Position = new Point3D(GalaxyPCamera.Position.X, GalaxyPCamera.Position.Y, GalaxyPCamera.Position.Z + 0.5);
            galcampos = GalaxyPCamera.Position;
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyCamZMinus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            GalaxyPCamera.Position = new Point3D(GalaxyPCamera.Position.X, GalaxyPCamera.Position.Y, GalaxyPCamera.Position.Z - 0.5);
            galcampos = GalaxyPCamera.Position;
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyEyeXPlus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            // Turns the galaxy view by 0.5 on the X of the look direction; the other galaxy look
            // buttons do the same on their own axis.
            GalaxyPCamera.LookDirection = new Vector3D(GalaxyPCamera.LookDirection.X + 0.5, GalaxyPCamera.LookDirection.Y, GalaxyPCamera.LookDirection.Z);
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyEyeYPlus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            GalaxyPCamera.LookDirection = new Vector3D(GalaxyPCamera.LookDirection.X, GalaxyPCamera.LookDirection.Y + 0.5, GalaxyPCamera.LookDirection.Z);
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyEyeZPlus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            GalaxyPCamera.LookDirection = new Vector3D(GalaxyPCamera.LookDirection.X, GalaxyPCamera.LookDirection.Y, GalaxyPCamera.LookDirection.Z + 0.5);
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyEyeXMinus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            GalaxyPCamera.LookDirection = new Vector3D(GalaxyPCamera.LookDirection.X - 0.5, GalaxyPCamera.LookDirection.Y, GalaxyPCamera.LookDirection.Z);
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyEyeYMinus_Click(object sender, RoutedEventArgs e)
        {
            RestoreGalaxyCameraPose();
            GalaxyPCamera.LookDirection = new Vector3D(GalaxyPCamera.LookDirection.X, GalaxyPCamera.LookDirection.Y - 0.5, GalaxyPCamera.LookDirection.Z);
            galcamlook = GalaxyPCamera.LookDirection;
        }

        private void GalaxyEyeZMinus_Click(object sender, RoutedEventArgs e)
        {
            GalaxyPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, null);
            GalaxyPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, null);
            // A 15-second flight from the stored pose to (25, 1, -10), looking along (-25, 1, 10),
            // which aims the camera at (0, 2, 0).
            Vector3DAnimation vectorAnimation = new Vector3DAnimation(new Vector3D(-25, 1, 10), new Duration(TimeSpan.FromMilliseconds(_endmillis)));
            Point3DAnimation pointAnimation = new Point3DAnimation(new Point3D(25, 1, -10), new Duration(TimeSpan.FromMilliseconds(_endmillis)));
            vectorAnimation.From = galcamlook;
            pointAnimation.From = galcampos;
            GalaxyPCamera.BeginAnimation(PerspectiveCamera.PositionProperty, pointAnimation);
            GalaxyPCamera.BeginAnimation(PerspectiveCamera.LookDirectionProperty, vectorAnimation);
            galcampos = new Point3D(25, 1, -10);
            galcamlook = new Vector3D(-25, 1, 10);
        }

        private void GalaxyRotXPlus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGalaxyGroupList.Count; i++)
            {
                // The same per-child rotation steps as the grid, 5 degrees here and 15 degrees
                // about Z, applied to every galaxy point about the world origin.
                transformGalaxyGroupList[i].Children[1] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), ((AxisAngleRotation3D)((RotateTransform3D)transformGalaxyGroupList[i].Children[1]).Rotation).Angle + 5));
            }
        }

        private void GalaxyRotXMinus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGalaxyGroupList.Count; i++)
            {
                transformGalaxyGroupList[i].Children[1] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), ((AxisAngleRotation3D)((RotateTransform3D)transformGalaxyGroupList[i].Children[1]).Rotation).Angle - 5));
            }
        }

        private void GalaxyRotYPlus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGalaxyGroupList.Count; i++)
            {
                transformGalaxyGroupList[i].Children[2] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), ((AxisAngleRotation3D)((RotateTransform3D)transformGalaxyGroupList[i].Children[2]).Rotation).Angle + 5));
            }
        }

        private void GalaxyRotYMinus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGalaxyGroupList.Count; i++)
            {
                transformGalaxyGroupList[i].Children[2] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), ((AxisAngleRotation3D)((RotateTransform3D)transformGalaxyGroupList[i].Children[2]).Rotation).Angle - 5));
            }
        }

        private void GalaxyRotZPlus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGalaxyGroupList.Count; i++)
            {
                transformGalaxyGroupList[i].Children[3] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), ((AxisAngleRotation3D)((RotateTransform3D)transformGalaxyGroupList[i].Children[3]).Rotation).Angle + 15));
            }
        }

        private void GalaxyRotZMinus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < modelGalaxyGroupList.Count; i++)
            {
                transformGalaxyGroupList[i].Children[3] = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), ((AxisAngleRotation3D)((RotateTransform3D)transformGalaxyGroupList[i].Children[3]).Rotation).Angle - 15));
            }
        }

        private void GalaxyNearPlus_Click(object sender, RoutedEventArgs e)
        {
            // The near and far clip planes move in steps of 1 from the 0 and 100 that each galaxy
            // draw sets.
            GalaxyPCamera.NearPlaneDistance += 1;
        }

        private void GalaxyNearMinus_Click(object sender, RoutedEventArgs e)
        {
            GalaxyPCamera.NearPlaneDistance -= 1;
        }

        private void GalaxyFarPlus_Click(object sender, RoutedEventArgs e)
        {
            GalaxyPCamera.FarPlaneDistance += 1;
        }

        private void GalaxyFarMinus_Click(object sender, RoutedEventArgs e)
        {
            GalaxyPCamera.FarPlaneDistance -= 1;
        }


        public void OnGalaxyModelMouseDown(object sender, MouseEventArgs e)
        {
            // Here idx is the point index; idx / _series gives the row, so point 12 belongs to row
            // 2.
            idx = GalaxyViewport.Children.IndexOf((ModelUIElement3D)sender);
            if (view == 0)
            {
                // In view 0 the row's column 0 is the worker id, used by the next per-worker query
                // and the drilldown.
                _workerId = dataSetArray[idx/_series][0].ToString();
            }
            if (view == 1)
            {
                // The same yyyymmdd-to-date conversion as in the grid click, here filling the
                // galaxy tab's start picker.
                GalaxyStartDatePicker.SelectedDate = Convert.ToDateTime(dataSetArray[idx / _series][0].ToString().Substring(4, 2) + "/" + dataSetArray[idx / _series][0].ToString().Substring(6, 2) + "/" + dataSetArray[idx/_series][0].ToString().Substring(0, 4));
            }
            GalaxywrapPanel1.Children.Clear();
            int wbox = 70;
            TextBox tempLabel = new TextBox();
            tempLabel.Text = "Worker" ;
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            GalaxywrapPanel1.Children.Add(tempLabel);
            tempLabel = new TextBox();
            tempLabel.Text = "IP1";
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            // The caption backgrounds show the series colors: IP1 yellow, IP2 purple, IP3 red, VPN
            // blue. AD has no background, since its series gets no faces.
            tempLabel.Background = Brushes.Yellow;
            GalaxywrapPanel1.Children.Add(tempLabel);
            tempLabel = new TextBox();
            tempLabel.Text = "IP2";
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            tempLabel.Background = Brushes.MediumPurple;
            GalaxywrapPanel1.Children.Add(tempLabel);
            tempLabel = new TextBox();
            tempLabel.Text = "IP3";
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            tempLabel.Background = Brushes.Red;
            GalaxywrapPanel1.Children.Add(tempLabel);
            tempLabel = new TextBox();
            tempLabel.Text = "VPN";
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            tempLabel.Background = Brushes.Blue;
            GalaxywrapPanel1.Children.Add(tempLabel);
            tempLabel = new TextBox();
            tempLabel.Text = "AD";
            tempLabel.Width = wbox;
            tempLabel.FontWeight = FontWeights.ExtraBold;
            // Both lists start empty so their indexes match the panel slots, as in the grid panel.
            labelList = new List<TextBox>();
            textboxList = new List<TextBox>();
            GalaxywrapPanel1.Children.Add(tempLabel);

            // The same slot layout as the grid panel: row i pairs slots i to i + 5 with columns 24
            // - i to 29 - i.
            for (int i = 0; i < (hudMapList.Count - 5); i += _xunits)
            {
                for (int j = 0; j < _xunits; j++)
                {
                    labelList.Add(new TextBox());
                    labelList[i + j].Text = hudMapList[i + j];
                    labelList[i + j].Width = wbox;
                    // Wider thresholds than the grid panel: above 3 is dark red and above 1
                    // yellow, so a 3 has a yellow border here but a dark red one there, and 1.5 is
                    // yellow here but has no border there.
                    if (dataSetArray[idx/_series][hudMapList.Count - _xunits - i + j] > 10000000)
                    {
                        labelList[i + j].BorderThickness = new Thickness(2);
                        labelList[i + j].BorderBrush = Brushes.Blue;
                    }

                    else if (dataSetArray[idx / _series][hudMapList.Count - _xunits - i + j] > 3)
                    {
                        labelList[i + j].BorderThickness = new Thickness(2);
                        labelList[i + j].BorderBrush = Brushes.DarkRed;
                    }
                    else if (dataSetArray[idx / _series][hudMapList.Count - _xunits - i + j] > 1)
                    {
                        labelList[i + j].BorderThickness = new Thickness(2);
                        labelList[i + j].BorderBrush = Brushes.Yellow;
                    }
                    GalaxywrapPanel1.Children.Add(labelList[i + j]);
                }
                for (int j = 0; j < _xunits; j++)
                {
                    textboxList.Add(new TextBox());
                    textboxList[i + j].Text = dataSetArray[idx / _series][hudMapList.Count - _xunits - i + j].ToString();
                    textboxList[i + j].Width = wbox;
                    textboxList[i + j].MouseDoubleClick += new MouseButtonEventHandler(OnHudTextMouseDown);
                    if (i >= hudMapList.Count - hudValList.Count)
                    {
                        // Slots 18 to 29 get tooltips pairing hudValList[k] with column k + 12, as
                        // in the grid panel.
                        textboxList[i + j].ToolTip = textboxList[i + j].ToolTip + hudValList[i + j] + ":" + dataSetArray[idx / _series][i + j + hudValList.Count].ToString();
                    }
                    if (dataSetArray[idx / _series][hudMapList.Count - _xunits - i + j] > 10000000)
                    {
                        textboxList[i + j].BorderThickness = new Thickness(2);
                        textboxList[i + j].BorderBrush = Brushes.Blue;
                    }

                    else if (dataSetArray[idx / _series][hudMapList.Count - _xunits - i + j] > 3)
                    {
                        textboxList[i + j].BorderThickness = new Thickness(2);
                        textboxList[i + j].BorderBrush = Brushes.DarkRed;
                    }
                    else if (dataSetArray[idx / _series][hudMapList.Count - _xunits - i + j] > 1)
                    {
                        textboxList[i + j].BorderThickness = new Thickness(2);
                        textboxList[i + j].BorderBrush = Brushes.Yellow;
                    }
                    GalaxywrapPanel1.Children.Add(textboxList[i + j]);
                }
            }
            // The galaxy pickers become the range for the next query.
            startDate = GalaxyStartDatePicker.SelectedDate;
            endDate = GalaxyEndDatePicker.SelectedDate;
        }

        private void OnModelMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a cube passes this cast. When the handler runs for the viewport itself, the
                // cast throws InvalidCastException, which is written to the console before
                // anything is added.
                ModelUIElement3D visual = (ModelUIElement3D)sender;

                pushpinGroupList.Add(new Model3DGroup());
                pushpinTransformGroupList.Add(new Transform3DGroup());
                pushpinUIList.Add(new ModelUIElement3D());
                // The new pin's index in all three pushpin lists.
                int id = pushpinGroupList.Count - 1;

                // The pin sits at x -0.5, y 0, to the left of column 0, at the clicked cube's Z.
                // OffsetZ comes from the cube's full transform, so after rotations it is the
                // rotated Z rather than the layer's Z.
                pushpinTransformGroupList[id].Children.Add(new TranslateTransform3D(new Vector3D(-0.5, 0, visual.Transform.Value.OffsetZ)));
                for (int i = 0; i <= _numsides - 1; i++)
                {
                    // New pins get the yellow faces, indices 0 to 5.
                    pushpinGroupList[id].Children.Add(sideArray[i]);
                }

                pushpinUIList[id].Model = pushpinGroupList[id];
                pushpinUIList[id].Transform = pushpinTransformGroupList[id];
                pushpinUIList[id].MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnPushpinMouseDown);
                pushpinModels.Children.Add(pushpinGroupList[id]);
                myViewport.Children.Add(pushpinUIList[id]);
                pushpinVisual.Content = pushpinModels;
                // Removing and adding pushpinVisual again keeps it the viewport's last child after
                // the new pin's element.
                myViewport.Children.Remove(pushpinVisual);
                myViewport.Children.Add(pushpinVisual);
            }
            catch (System.InvalidCastException errormsg)
            {
                Console.WriteLine(errormsg.Message);
            }
        }

        private void OnPushpinMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                ModelUIElement3D visual = (ModelUIElement3D)sender;
                
                // The sender's place in pushpinUIList finds its group, whose yellow faces are
                // swapped for the green ones, indices 24 to 29.
                int id = pushpinUIList.IndexOf(visual);
                pushpinGroupList[id].Children.Clear();

                for (int j = _numsides * 4; j <= (_numsides * 5) - 1; j++)
                {
                    pushpinGroupList[id].Children.Add(sideArray[j]);
                }                

                // pushpinVisual is moved to the end again, as when a pin is added.
                myViewport.Children.Remove(pushpinVisual);
                myViewport.Children.Add(pushpinVisual);
            }
            catch (System.InvalidCastException errormsg)
            {
                Console.WriteLine(errormsg.Message);
            }
        }
    }
}
