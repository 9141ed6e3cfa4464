/*
 * Adds two categories, prints the selection list, files three documents under Invoices dated
 * today, then prints those whose name matches "Invoice" in any category.
 */
using System;
using System.Linq;

var categories = new BLL.Categories();
var documents = new BLL.Documents();
categories.AddCategory("Invoices", "/scans/invoices");
categories.AddCategory("Letters", "/scans/letters");
var list = categories.GetComboboxData().ToList();
list.ForEach(c => Console.WriteLine($"{c.ID,4}  {c.Name}"));

// AddDocument takes the category ID as text, so the int ID is converted here.
string invoices = list.Last(c => c.Name == "Invoices").ID.ToString();
foreach (string name in new[] { "Invoice March", "Invoice April", "Offer" })
    documents.AddDocument(name, "pdf", invoices, DateTime.Today);

// A category of -1 puts no category filter on the search.
foreach (var d in documents.GetDataBySerach(-1, "Invoice", DateTime.Today, DateTime.Today))
    Console.WriteLine($"Found {d.Name}.{d.Suffix}");
