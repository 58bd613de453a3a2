// What the markup compiler generates for App.xaml.
namespace DragDropGridToTreeView
{
    public partial class App : System.Windows.Application
    {
        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/DragDropGridToTreeView;component/App.xaml", System.UriKind.Relative));
        }
    }
}
