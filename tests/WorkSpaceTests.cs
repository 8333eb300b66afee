/*
 * Checks that initialising the workspace lays out one cell covering the whole 1000×1000 grid, with
 * the given view item plugin inserted at cell 0.
 */
using System.Drawing;
using RenbeRix;
using Xunit;

public class WorkSpaceTests
{
    [Fact]
    public void InitLaysOneFullCellHoldingTheWebViewItem()
    {
        var viewItemPlugin = new WebTabViewItemPlugin();
        var workSpace = new WebTabWorkSpacePlugin(viewItemPlugin);

        workSpace.Init();

        Assert.Equal(new[] { new Rectangle(0, 0, 1000, 1000) }, workSpace.ViewAndLayoutItem.Layout);
        var cell = Assert.Single(workSpace.ViewAndLayoutItem.ViewItems);
        Assert.Equal(0, cell.Key);
        Assert.Same(viewItemPlugin, cell.Value.Plugin);
    }
}
