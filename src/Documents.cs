/*
 * Wraps a typed-dataset table adapter for documents, giving data-bound controls list, search,
 * insert and delete operations. The adapter is created lazily and shared by the instance's
 * methods. Search converts sentinel inputs into nulls before calling the adapter's complex search
 * query, and the write methods return true only when exactly one row was affected.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace BLL
{
    [DataObject(true)]
    public class Documents
    {
        private DAL.FJScanDBTableAdapters.DocumentsTableAdapter _documentsAdapter = null;

        protected DAL.FJScanDBTableAdapters.DocumentsTableAdapter Adapter
        {
            get
            {
                if (_documentsAdapter == null)
                    _documentsAdapter = new DAL.FJScanDBTableAdapters.DocumentsTableAdapter();

                return _documentsAdapter;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public virtual DAL.FJScanDB.DocumentsDataTable GetData()
        {
            DAL.FJScanDB.DocumentsDataTable dt = new DAL.FJScanDB.DocumentsDataTable();
            Adapter.Fill(dt);

            dt.DefaultView.Sort = "Name";
            return dt;
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public DAL.FJScanDB.DocumentsDataTable GetDataBySerach(int categoryID, string name, DateTime dateTimeFrom, DateTime dateTimeTo)
        {
            DAL.FJScanDB.DocumentsDataTable dt = new DAL.FJScanDB.DocumentsDataTable();
            
            // A category ID below 0, such as the -1 of the All Categories row built in
            // Categories.GetComboboxData, is passed on as null instead of an ID.
            int? categoryIDActual = null;
            // A null or empty name becomes null; any other name is wrapped in % characters, so
            // "inv" becomes "%inv%".
            name = string.IsNullOrEmpty(name) ? null : "%" + name + "%";
            if (categoryID > -1)
            {
                categoryIDActual = categoryID;
            }

            Adapter.GetDataBySearchComplex(dt, categoryIDActual, name, dateTimeFrom, dateTimeTo);

            // The sort applies only to DefaultView, not to the order of the table's rows.
            dt.DefaultView.Sort = "Name";
            return dt;
        }

        public virtual int UpdateAll(DAL.FJScanDB.DocumentsDataTable dataTable)
        {
            return Adapter.Update(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public bool AddDocument(string name, string sufix, string categoryID, DateTime date)
        {

            DAL.FJScanDB.DocumentsDataTable dt = new DAL.FJScanDB.DocumentsDataTable();
            DAL.FJScanDB.DocumentsRow newDocumentRow = dt.NewDocumentsRow();
            newDocumentRow.Name = name;
            newDocumentRow.Suffix = sufix;
            // Convert.ToInt32 turns a null string into 0 and throws FormatException for text that
            // is not a number.
            newDocumentRow.CategoryID = Convert.ToInt32( categoryID );
            newDocumentRow.DateCreated = date;
            dt.AddDocumentsRow(newDocumentRow);
            int count = Adapter.Update(dt);
            return count == 1;
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public bool DeleteDocument(int documentID)
        {
            // Returns false when no row, or more than one row, was deleted.
            int count = Adapter.Delete(documentID);
            return count == 1;
        }
        
    }
}
