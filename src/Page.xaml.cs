/*
 * Builds two sample organisation trees and a grid of ten people, then wires drag-and-drop so
 * people can be dragged from the grid or from either tree onto organisation nodes. Query handlers
 * decide whether a drag may start (only for a person) and whether a target accepts it (only an
 * organisation item other than the dragged one). The payload is either the grid's selected people
 * as a list or a single person from a tree. On drop completion the people are appended to the
 * target organisation's Children, and when a tree drag completes the person is removed from its
 * parent organisation. A class-level handler expands tree items that receive a drop query.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;

namespace DragDropGridToTreeView
{
    public partial class Page : UserControl
    {
        /// <summary>
        /// Passing an empty name leaves a trailing space in each label, e.g. "Top Organisation ".
        /// </summary>
        public static OrganisationModel GetTopOrganisation()
        {
            return GetTopOrganisation("");
        }

        /// <summary>
        /// Builds a fixed four-level hierarchy and appends the name to every label, e.g.
        /// "Organisation 2.1 A.ORG", so items from the two trees can be told apart. The
        /// ObservableCollections let later adds and removes show up in the bound tree.
        /// </summary>
        public static OrganisationModel GetTopOrganisation(string name)
        {
            return new OrganisationModel
                {
                    OrganisationName = String.Format("Top Organisation {0}", name),
                    Children = new ObservableCollection<object>
                        {
                            new PersonModel { Name = String.Format("Person1 {0}", name) },
                            new OrganisationModel
                                {
                                    OrganisationName = String.Format("Organisation 1.1 {0}", name),
                                    Children = new ObservableCollection<object>
                                        {
                                            new OrganisationModel
                                                {
                                                    OrganisationName = String.Format("Organisation 2.1 {0}", name),
                                                    Children = new ObservableCollection<object>
                                                        {
                                                            new OrganisationModel
                                                                {
                                                                    // This leaf keeps the empty collection from the
                                                                    // OrganisationModel constructor, so it can still
                                                                    // accept dropped people.
                                                                    OrganisationName = String.Format("Organisation 3.1 {0}", name),
                                                                }
                                                        }
                                                },
                                            new PersonModel { Name = String.Format("Person 1.1 {0}", name) },
                                            new PersonModel { Name = String.Format("Person 1.2 {0}", name) }
                                        }
                                }
                        }
                };
        }

        /// <summary>
        /// A class handler registered in the static constructor runs once per type and applies to
        /// every RadTreeViewItem, not only to the two trees on this page.
        /// </summary>
        static Page()
        {
            EventManager.RegisterClassHandler(typeof(RadTreeViewItem), RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(OnTreeViewItemDropQuery));
        }

        private static void OnTreeViewItemDropQuery(object sender, DragDropQueryEventArgs e)
        {
            RadTreeViewItem item = sender as RadTreeViewItem;
            if (item != null)
            {
                // Opening the hovered item shows its children, so the user can reach deeper
                // organisations during the drag.
                item.IsExpanded = true;
            }
        }

        public Page()
        {
            InitializeComponent();

            // ItemsSource needs a collection, so each tree gets a one-element array holding its
            // root organisation.
            treeViewA.ItemsSource = new object[] { GetTopOrganisation("A.ORG") };
            treeViewB.ItemsSource = new object[] { GetTopOrganisation("B.NET") };
            // The grid shows ten people, "New name 1" through "New name 10".
            dataGrid.ItemsSource = Enumerable.Range(1, 10).Select(num => new PersonModel { Name = String.Format("New name {0}", num) });

            this.dataGrid.AddHandler(RadDragAndDropManager.DragQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnDataGridDragQuery));
            // Both trees share every handler, so a drag between A and B follows the same rules as
            // a drag within one tree.
            this.treeViewA.AddHandler(RadDragAndDropManager.DragQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnOrganisationTreeDragQuery), false);
            this.treeViewB.AddHandler(RadDragAndDropManager.DragQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnOrganisationTreeDragQuery), false);
            this.treeViewA.AddHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnOrganisationTreeDropQuery), false);
            this.treeViewB.AddHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnOrganisationTreeDropQuery), false);
            this.treeViewA.AddHandler(RadDragAndDropManager.DragInfoEvent, new EventHandler<DragDropEventArgs>(this.OnOrganisationTreeDragInfo), false);
            this.treeViewB.AddHandler(RadDragAndDropManager.DragInfoEvent, new EventHandler<DragDropEventArgs>(this.OnOrganisationTreeDragInfo), false);
            this.treeViewA.AddHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(this.OnOrganisationTreeDropInfo), false);
            this.treeViewB.AddHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(this.OnOrganisationTreeDropInfo), false);
        }

        private void OnDataGridDragQuery(object sender, DragDropQueryEventArgs e)
        {
            // The same event arrives with DragQuery (may the drag start?) and with DropSourceQuery
            // (may the source release its items?), and each status is answered separately.
            if (e.Options.Status == DragStatus.DragQuery)
            {
                e.QueryResult = true;
                e.Options.ArrowCue = RadDragAndDropManager.GenerateArrowCue();

                var dragVisual = RadDragAndDropManager.GenerateVisualCue();

                DataGrid dataGrid = sender as DataGrid;

                var personItems = dataGrid.SelectedItems.Cast<PersonModel>().ToList();
                // The payload is the whole selection as a List<PersonModel>, which
                // OnOrganisationTreeDropInfo reads back as an IList.
                e.Options.Payload = personItems;

                // The cue lists one name per line: selecting "New name 1" and "New name 3" gives
                // "New name 1\nNew name 3\n".
                dragVisual.Content = personItems.Aggregate<PersonModel, string>(string.Empty, (result, person) => result += person.Name + "\n");
                e.Options.DragCue = dragVisual;
            }

            // The grid has no DragInfo handler, so dropped people are not removed from the grid.
            if (e.Options.Status == DragStatus.DropSourceQuery)
            {
                e.QueryResult = true;
                e.Handled = true;
            }
        }

        private void OnOrganisationTreeDragQuery(object sender, DragDropQueryEventArgs e)
        {
            // The dragged tree item's DataContext decides the outcome: only a PersonModel may be
            // dragged.
            Control source = e.Options.Source as Control;
            var model = source.DataContext as PersonModel;
            if (e.Options.Status == DragStatus.DragQuery)
            {
                if (model != null)
                {
                    e.Options.ArrowCue = RadDragAndDropManager.GenerateArrowCue();

                    var dragVisual = RadDragAndDropManager.GenerateVisualCue();

                    e.Options.Payload = model;
                    dragVisual.Content = model;

                    e.Options.DragCue = dragVisual;

                    e.QueryResult = true;
                    e.Handled = true;
                }
                else
                {
                    // Organisation items refuse to start a drag, and leaving Handled false lets
                    // the query keep routing.
                    e.QueryResult = false;
                    e.Handled = false;
                }
            }

            if (e.Options.Status == DragStatus.DropSourceQuery)
            {
                e.QueryResult = true;
                e.Handled = true;
            }
        }

        private void OnOrganisationTreeDropQuery(object sender, DragDropQueryEventArgs e)
        {
            RadTreeViewItem targetItem = e.Options.Destination as RadTreeViewItem;
            Control source = e.Options.Source as Control;
            if (e.Options.Status == DragStatus.DropDestinationQuery)
            {
                // The dragged item cannot be its own target, and only an organisation item accepts
                // a drop, so dropping onto a person is refused.
                if (targetItem != null && targetItem != source)
                {
                    var model = targetItem.DataContext as OrganisationModel;
                    bool allow = model != null;

                    e.QueryResult = allow;
                    // Handled follows allow, so a refused query stays unhandled.
                    e.Handled = allow;
                }
                else
                {
                    e.QueryResult = false;
                }
            }
        }

        private void OnOrganisationTreeDropInfo(object sender, DragDropEventArgs e)
        {
            Control target = e.Options.Destination as Control;
            if (e.Options.Status == DragStatus.DropComplete)
            {
                if (target != null)
                {
                    var model = target.DataContext as OrganisationModel;
                    // A grid drag carries a list and a tree drag carries one PersonModel, so a
                    // single person is wrapped into a one-item list and both cases share one loop.
                    IList<PersonModel> people = e.Options.Payload as IList<PersonModel>;
                    if (people == null && e.Options.Payload is PersonModel)
                    {
                        people = new List<PersonModel> { e.Options.Payload as PersonModel };
                    }
                    if (model != null && people != null)
                    {
                        // Each person is appended to the end of Children without a duplicate
                        // check, so the same person can appear more than once under an
                        // organisation.
                        foreach (var person in people)
                        {
                            model.Children.Add(person);
                        }

                        e.Handled = true;
                    }
                }
            }
        }

        private void OnOrganisationTreeDragInfo(object sender, DragDropEventArgs e)
        {
            Control source = e.Options.Source as Control;
            // DragInfo is raised on the source tree, so the source item's DataContext is the
            // dragged person.
            var model = source.DataContext as PersonModel;
            if (e.Options.Status == DragStatus.DragComplete && model != null)
            {
                // The owner of the person's container is its parent tree item, because people are
                // only placed under organisations, never at the root.
                var treeViewItem = Telerik.Windows.Controls.ItemsControl.ItemsControlFromItemContainer(source);
                var organisationModel = treeViewItem.DataContext as OrganisationModel;
                // Removing the person from the parent's observable Children takes the item out of
                // the source tree.
                organisationModel.Children.Remove(model);
            }
        }
    }
}
