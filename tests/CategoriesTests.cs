/*
 * xUnit tests that run BLL.Categories against the live database. Each test adds its own categories
 * under GUID names, so rows left by other tests or runs cannot match, and then checks what the
 * category methods read back or report.
 */
using System;
using System.Linq;
using Xunit;

public class CategoriesTests
{
    private readonly BLL.Categories _categories = new BLL.Categories();

    /// <summary>
    /// The GUID name is unique, so Single finds exactly the row just saved, now carrying the ID the
    /// database gave it.
    /// </summary>
    private DAL.FJScanDB.CategoriesRow Add()
    {
        string name = Guid.NewGuid().ToString();
        Assert.True(_categories.AddCategory(name, "/" + name));
        return _categories.GetData().Single(r => r.Name == name && r.Path == "/" + name);
    }

    [Fact]
    public void GetDataSortsItsViewByName() => Assert.Equal("Name", _categories.GetData().DefaultView.Sort);

    [Fact]
    public void GetComboboxDataPutsAllCategoriesFirst()
    {
        int id = Add().ID;
        var rows = _categories.GetComboboxData().ToList();
        // The list must start with a pseudo-entry of ID -1 ahead of the real categories.
        Assert.Equal((-1, "All Categories"), (rows[0].ID, rows[0].Name));
        Assert.Contains(rows, r => r.ID == id);
    }

    [Fact]
    public void GetDataByCategoryIDGivesThatCategoryAlone()
    {
        var added = Add();
        Assert.Equal(added.Name, Assert.Single(_categories.GetDataByCategoryID(added.ID)).Name);
    }

    [Fact]
    public void AddCategorySavesIt() => Add();

    [Fact]
    public void UpdateCategorySavesAnEditedRowOnly()
    {
        var row = _categories.GetDataByCategoryID(Add().ID).Single();
        // Nothing has changed yet, so nothing is written and the result is false.
        Assert.False(_categories.UpdateCategory(row));
        row.Path = "/new";
        Assert.True(_categories.UpdateCategory(row));
        Assert.Equal("/new", _categories.GetDataByCategoryID(row.ID).Single().Path);
    }

    [Fact]
    public void UpdateAllSavesAddedEditedAndDeletedRows()
    {
        int edited = Add().ID, deleted = Add().ID;
        var table = _categories.GetData();
        table.Single(r => r.ID == edited).Path = "/moved";
        table.Single(r => r.ID == deleted).Delete();
        // A blank new row makes the third change, so edit, delete and insert together count as 3.
        table.AddCategoriesRow(table.NewCategoriesRow());

        Assert.Equal(3, _categories.UpdateAll(table));
        Assert.Equal("/moved", _categories.GetDataByCategoryID(edited).Single().Path);
    }

    [Fact]
    public void DeleteCategoryIsFalseForAnIDThatIsNotThere()
    {
        int id = Add().ID;
        Assert.True(_categories.DeleteCategory(id));
        // The row is gone, so the second delete affects no row.
        Assert.False(_categories.DeleteCategory(id));
    }
}
