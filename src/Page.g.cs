// What the markup compiler generates for Page.xaml.
namespace DragDropGridToTreeView
{
    public partial class Page : System.Windows.Controls.UserControl
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal Telerik.Windows.Controls.RadTreeView treeViewA;
        internal System.Windows.Controls.DataGrid dataGrid;
        internal Telerik.Windows.Controls.RadTreeView treeViewB;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/DragDropGridToTreeView;component/Page.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.treeViewA = ((Telerik.Windows.Controls.RadTreeView)(this.FindName("treeViewA")));
            this.dataGrid = ((System.Windows.Controls.DataGrid)(this.FindName("dataGrid")));
            this.treeViewB = ((Telerik.Windows.Controls.RadTreeView)(this.FindName("treeViewB")));
        }
    }
}
