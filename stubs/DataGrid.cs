// Stand-in for the Silverlight SDK's DataGrid: its rows and the rows the user selected.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls
{
    public class DataGrid : Control
    {
        private List<object> rows;

        // Read once into the grid's rows.
        public IEnumerable ItemsSource
        {
            get { return this.rows; }
            set { this.rows = value.Cast<object>().ToList(); }
        }

        public IList SelectedItems { get; } = new List<object>();
    }
}
