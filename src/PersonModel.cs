/*
 * Plain data holder for a person's name, shown in the grid and trees.
 */
namespace DragDropGridToTreeView
{
    public class PersonModel
    {
        public string Name { get; set; }
    }
}
