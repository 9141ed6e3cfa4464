/*
 * xUnit tests that run BLL.Documents against the live database. Each test instance files its
 * documents under a random category and adds a GUID to every name, so searches see only this
 * test's rows. The search helper fixes a one-day window and sorts the IDs it finds, so assertions
 * compare plain arrays.
 */
using System;
using System.Linq;
using Xunit;

public class DocumentsTests
{
    private static readonly DateTime Day = new DateTime(2026, 3, 1);
    private readonly BLL.Documents _documents = new BLL.Documents();
    // A category that only this test's documents are filed in.
    private readonly int _category = new Random().Next(1, int.MaxValue - 1);

    private DAL.FJScanDB.DocumentsRow Add(string name, DateTime date, int categoryOffset = 0)
    {
        name += Guid.NewGuid();
        Assert.True(_documents.AddDocument(name, "pdf", (_category + categoryOffset).ToString(), date));
        return _documents.GetData().Single(r => r.Name == name);
    }

    /// <summary>
    /// Sorting the IDs keeps the comparisons independent of the order the database returns rows in.
    /// </summary>
    private int[] Search(int category, string name) =>
        _documents.GetDataBySerach(category, name, Day, Day.AddDays(1)).Select(r => r.ID).OrderBy(id => id).ToArray();

    [Fact]
    public void GetDataSortsItsViewByName() => Assert.Equal("Name", _documents.GetData().DefaultView.Sort);

    [Fact]
    public void GetDataBySerachFiltersByCategoryNameAndDates()
    {
        string tag = Guid.NewGuid().ToString();
        int invoice = Add(tag + "invoice", Day).ID, letter = Add(tag + "letter", Day.AddDays(1)).ID;
        // One second past the window's inclusive upper end, so no search here should find it.
        Add(tag + "late invoice", Day.AddDays(1).AddSeconds(1));
        int other = Add(tag + "other invoice", Day, 1).ID;

        // Only "invoice" matches: "late invoice" falls outside the dates and "other invoice" sits
        // in the next category.
        Assert.Equal(new[] { invoice }, Search(_category, "voic"));
        Assert.Equal(new[] { invoice, letter }, Search(_category, ""));
        // -1 opens all categories, and the shared tag keeps the result to this test's three rows
        // inside the window.
        Assert.Equal(new[] { invoice, letter, other }, Search(-1, tag));
    }

    [Fact]
    public void AddDocumentSavesItAndRefusesACategoryThatIsNoNumber()
    {
        var added = Add("added", Day);
        Assert.Equal(("pdf", _category, Day), (added.Suffix, added.CategoryID, added.DateCreated));
        // The category text is not a number, so the expected exception is FormatException.
        Assert.Throws<FormatException>(() => _documents.AddDocument("refused", "pdf", "seven", Day));
    }

    [Fact]
    public void UpdateAllSavesAnEditedRow()
    {
        int id = Add("edited", Day).ID;
        var table = _documents.GetData();
        table.Single(r => r.ID == id).Name = "moved";
        // Only the edited row changed, so one row is affected.
        Assert.Equal(1, _documents.UpdateAll(table));
        Assert.Equal(new[] { id }, Search(_category, "moved"));
    }

    [Fact]
    public void DeleteDocumentIsFalseForAnIDThatIsNotThere()
    {
        int id = Add("deleted", Day).ID;
        Assert.True(_documents.DeleteDocument(id));
        // The row is gone, so the second delete affects no row.
        Assert.False(_documents.DeleteDocument(id));
    }
}
