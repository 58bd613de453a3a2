/*
 * Organisation node with a name and a mixed list of child people and organisations, which starts
 * out empty and observable.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DragDropGridToTreeView
{
    public class OrganisationModel
    {
        public OrganisationModel()
        {
            this.Children = new ObservableCollection<object>();
        }

        public string OrganisationName { get; set; }

        public IList<object> Children { get; set; }
    }
}
