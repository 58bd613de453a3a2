/*
 * Checks the page the application builds: both trees, the grid's ten people, the template
 * selector, and drags between the grid and the trees. The field initializer starts a new App
 * through the Plugin stub, and xUnit makes a new instance for every test, so each test begins from
 * a fresh page. Helpers find elements by x:Name on that page and tree nodes by their TextBlock
 * header. Dump renders a tree as text so a whole tree can be compared before and after a drag, and
 * ErrorWritten runs input through Plugin.Run and returns what reached standard error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Stubs;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using Xunit;

namespace DragDropGridToTreeView.Tests
{
    public class PageTests
    {
        private readonly Plugin plugin = Plugin.Start<App>();

        [Fact]
        public void StartShowsBothSampleTreesAndTheTenGridRows()
        {
            Assert.Equal(
                "Top Organisation A.ORG(Person1 A.ORG(),Organisation 1.1 A.ORG(Organisation 2.1 A.ORG(Organisation 3.1 A.ORG()),Person 1.1 A.ORG(),Person 1.2 A.ORG()))",
                Dump(this.Named<RadTreeView>("treeViewA")));
            Assert.StartsWith("Top Organisation B.NET(Person1 B.NET(),Organisation 1.1 B.NET(", Dump(this.Named<RadTreeView>("treeViewB")));
            Assert.Equal(Enumerable.Range(1, 10).Select(n => "New name " + n), this.Rows().Select(person => person.Name));
            Assert.Equal("Top Organisation ", Page.GetTopOrganisation().OrganisationName);
        }

        [Fact]
        public void SelectorPicksTheFirstTemplateForTheShortTypeNameOrNone()
        {
            DataTemplate first = new DataTemplate(), second = new DataTemplate();
            var selector = new TypeTemplateSelector();
            selector.TypedTemplates.Add(new TypedTemplate { TypeName = "DragDropGridToTreeView.OrganisationModel", DataTemplate = second });
            selector.TypedTemplates.Add(new TypedTemplate { TypeName = "PersonModel", DataTemplate = first });
            selector.TypedTemplates.Add(new TypedTemplate { TypeName = "PersonModel", DataTemplate = second });

            // The first PersonModel entry wins over the second. The OrganisationModel entry holds
            // the full type name, which does not match the short name, so organisations get no
            // template.
            Assert.Same(first, selector.SelectTemplate(new PersonModel(), null));
            Assert.Null(selector.SelectTemplate(new OrganisationModel(), null));
        }

        [Fact]
        public void SelectedGridRowsDroppedOnAnOrganisationAreAddedUnderIt()
        {
            var grid = this.Named<DataGrid>("dataGrid");
            List<PersonModel> rows = this.Rows();
            grid.SelectedItems.Add(rows[1]);
            grid.SelectedItems.Add(rows[4]);
            RadTreeViewItem target = this.Node("Organisation 1.1 A.ORG");

            // Called directly, not through Plugin.Run, so a handler's exception fails the test
            // instead of reaching UnhandledException.
            DragDropOptions options = RadDragAndDropManager.Drag(grid, target);

            // Organisation 1.1 starts with three children, so the dropped people come after them,
            // in selection order.
            Assert.Equal(new[] { rows[1], rows[4] }, ((OrganisationModel)target.DataContext).Children.Skip(3));
            Assert.Equal(new[] { "New name 2", "New name 5" }, target.Containers.Skip(3).Select(Text));
            // The dropped people stay in the grid as well.
            Assert.Equal(rows, this.Rows());
            Assert.Equal("New name 2\nNew name 5\n", options.DragCue.Content);
        }

        [Fact]
        public void PersonDroppedOnTheOtherTreeMovesThere()
        {
            RadTreeViewItem person = this.Node("Person1 A.ORG");
            RadTreeViewItem topB = this.Node("Top Organisation B.NET");

            RadDragAndDropManager.Drag(person, topB);

            // Only Organisation 1.1 remains under Top Organisation A.ORG, so the person was taken
            // out of tree A and appended last under tree B's top.
            Assert.Equal(new[] { "Organisation 1.1 A.ORG" }, this.Node("Top Organisation A.ORG").Containers.Select(Text));
            Assert.Same(person.DataContext, ((OrganisationModel)topB.DataContext).Children.Last());
        }

        [Fact]
        public void RefusedDragsChangeNothing()
        {
            string before = this.Trees();

            // The four refused cases are an organisation as source, a person as target, a node
            // dropped on itself, and the grid with nothing selected.
            RadDragAndDropManager.Drag(this.Node("Organisation 1.1 A.ORG"), this.Node("Top Organisation B.NET"));
            RadDragAndDropManager.Drag(this.Node("Person1 A.ORG"), this.Node("Person 1.1 B.NET"));
            RadDragAndDropManager.Drag(this.Node("Person1 A.ORG"), this.Node("Person1 A.ORG"));
            RadDragAndDropManager.Drag(this.Named<DataGrid>("dataGrid"), this.Node("Organisation 3.1 A.ORG"));

            Assert.Equal(before, this.Trees());
        }

        [Fact]
        public void TreeItemAskedToTakeADropIsExpanded()
        {
            RadTreeViewItem target = this.Node("Person 1.1 B.NET");

            // A person as target is among the refused drags above, yet being asked to take the
            // drop still expands it.
            RadDragAndDropManager.Drag(this.Node("Person1 A.ORG"), target);

            Assert.True(target.IsExpanded);
        }

        [Fact]
        public void DropOnATreesEmptyAreaIsRefused()
        {
            string before = this.Trees();

            string error = this.ErrorWritten(() => RadDragAndDropManager.Drag(this.Node("Person 1.1 A.ORG"), this.Named<RadTreeView>("treeViewA")));

            Assert.Equal(before, this.Trees());
            // Nothing is written to standard error, so the drag raised no reported error.
            Assert.Equal("", error);
        }

        [Fact]
        public void ReportedMessageKeepsTheScriptStringValid()
        {
            string error = this.ErrorWritten(() => throw new InvalidOperationException("say \"hi\" C:\\dir\r\nnext"));

            // Double quotes become apostrophes, the backslash stays, and the CR LF pair comes out
            // as a single line feed, followed by the stack trace.
            Assert.StartsWith("Uncaught Error: Unhandled Error in Silverlight 2 Application say 'hi' C:\\dir\nnext   at ", error);
        }

        private static string Text(RadTreeViewItem node)
        {
            return ((TextBlock)node.Header).Text;
        }

        private static string Dump(ItemsControl parent)
        {
            // Example: a root A with children B and C gives A(B(),C()).
            return string.Join(",", parent.Containers.Select(node => Text(node) + "(" + Dump(node) + ")"));
        }

        private static IEnumerable<RadTreeViewItem> Nodes(ItemsControl parent)
        {
            return parent.Containers.SelectMany(node => Nodes(node).Prepend(node));
        }

        private T Named<T>(string name)
        {
            return (T)((Page)this.plugin.Application.RootVisual).FindName(name);
        }

        private List<PersonModel> Rows()
        {
            return this.Named<DataGrid>("dataGrid").ItemsSource.Cast<PersonModel>().ToList();
        }

        private RadTreeViewItem Node(string text)
        {
            // Searches depth-first, each parent before its children and treeViewA before
            // treeViewB; First throws when no node has that text.
            return Nodes(this.Named<RadTreeView>("treeViewA")).Concat(Nodes(this.Named<RadTreeView>("treeViewB"))).First(node => Text(node) == text);
        }

        private string Trees()
        {
            return Dump(this.Named<RadTreeView>("treeViewA")) + Dump(this.Named<RadTreeView>("treeViewB"));
        }

        private string ErrorWritten(Action input)
        {
            TextWriter standardError = Console.Error;
            var error = new StringWriter();
            Console.SetError(error);
            try
            {
                this.plugin.Run(input);
            }
            finally
            {
                // Restored in finally so that later output goes to the real standard error even
                // when Run throws.
                Console.SetError(standardError);
            }

            return error.ToString();
        }
    }
}
