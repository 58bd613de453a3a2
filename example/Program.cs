// Plays the browser plug-in's part: starts the application, prints the page as text, and turns the
// gestures read from standard input (see README.md) into mouse drags.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DragDropGridToTreeView;
using Stubs;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;

// Starts the application through the plug-in and looks up the page, its grid and the grid's people
// once. Each input line is either "select" followed by 1-based row numbers, which replaces the
// grid's selection, or "drag" with two names joined by " -> ", which finds both ends and runs one
// drag between them inside the plug-in. The page is printed again after each line, except when a
// drag end is unknown. End of input ends the application.
Plugin plugin = Plugin.Start<App>();
var page = (Page)plugin.Application.RootVisual;
var grid = (DataGrid)page.FindName("dataGrid");
// Taken once, so a row number means the same person for selecting and for printing.
var rows = grid.ItemsSource.Cast<PersonModel>().ToList();
PrintPage();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', 2);
    if (words[0] == "select")
    {
        grid.SelectedItems.Clear();
        foreach (string number in words[1].Split(' '))
        {
            grid.SelectedItems.Add(rows[int.Parse(number) - 1]);
        }
    }
    else if (words[0] == "drag")
    {
        FrameworkElement[] ends = words[1].Split(" -> ").Select(Find).ToArray();
        if (ends.Contains(null))
        {
            continue;
        }

        DragDropOptions options = null;
        // Run inside the plug-in so that an exception goes to the application's UnhandledException
        // handler; if that handler marks it handled, options stays null, hence the null check
        // below.
        plugin.Run(() => options = RadDragAndDropManager.Drag(ends[0], ends[1]));
        if (options?.DragCue != null)
        {
            Console.WriteLine("Drag cue:" + Environment.NewLine + options.DragCue.Content);
        }
    }

    PrintPage();
}

plugin.Exit();

FrameworkElement Find(string name)
{
    // An x:Name wins; otherwise the first tree node whose text equals the name is used, searching
    // treeViewA before treeViewB and each parent before its children.
    var element = (FrameworkElement)page.FindName(name)
        ?? new[] { "treeViewA", "treeViewB" }.SelectMany(tree => Nodes((ItemsControl)page.FindName(tree))).FirstOrDefault(node => Text(node) == name);
    if (element == null)
    {
        Console.WriteLine("Nothing is named '" + name + "'.");
    }

    return element;
}

IEnumerable<RadTreeViewItem> Nodes(ItemsControl parent)
{
    return parent.Containers.SelectMany(node => Nodes(node).Prepend(node));
}

string Text(RadTreeViewItem node)
{
    return (node.Header as TextBlock)?.Text ?? node.Header.ToString();
}

void PrintNodes(ItemsControl parent, string indent)
{
    foreach (RadTreeViewItem node in parent.Containers)
    {
        // A leaf gets two spaces, an expanded node "- " and a collapsed one "+ "; children are
        // printed either way.
        string mark = node.Containers.Count == 0 ? "  " : node.IsExpanded ? "- " : "+ ";
        Console.WriteLine(indent + mark + Text(node));
        PrintNodes(node, indent + "    ");
    }
}

void PrintPage()
{
    var layoutRoot = (Grid)page.FindName("LayoutRoot");
    foreach (FrameworkElement column in layoutRoot.Children.OrderBy(Grid.GetColumn))
    {
        Console.WriteLine(column.Name + ":");
        if (column is RadTreeView tree)
        {
            PrintNodes(tree, "  ");
        }
        else
        {
            for (int i = 0; i < rows.Count; i++)
            {
                Console.WriteLine("  " + (grid.SelectedItems.Contains(rows[i]) ? "[x] " : "[ ] ") + (i + 1) + " " + rows[i].Name);
            }
        }
    }

    Console.WriteLine();
}
