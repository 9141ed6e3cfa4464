/*
 * Wraps a typed-dataset table adapter for categories so data-bound controls can read, add, update
 * and delete category rows, with the DataObject attributes marking which method a data source uses
 * by default for each operation. The adapter is created on first use and reused for the life of
 * the instance. Reads fill a new table each time, and writes report success only when exactly one
 * row was affected.
 */
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace BLL
{
    [DataObject]
    public class Categories
    {
        private DAL.FJScanDBTableAdapters.CategoriesTableAdapter _categoriesAdapter = null;

        /// <summary>
        /// Creates the adapter the first time it is read, so every method on one instance shares
        /// the same adapter.
        /// </summary>
        protected DAL.FJScanDBTableAdapters.CategoriesTableAdapter Adapter
        {
            get
            {
                if (_categoriesAdapter == null)
                    _categoriesAdapter = new DAL.FJScanDBTableAdapters.CategoriesTableAdapter();

                return _categoriesAdapter;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public virtual DAL.FJScanDB.CategoriesDataTable GetData()
        {
            DAL.FJScanDB.CategoriesDataTable dt = new DAL.FJScanDB.CategoriesDataTable();
            Adapter.Fill(dt);

            // Only the table's DefaultView is sorted by Name; enumerating the table's rows
            // directly still gives them in fill order.
            dt.DefaultView.Sort = "Name";
            return dt;
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual System.Linq.IOrderedEnumerable<DAL.FJScanDB.CategoriesRow> GetComboboxData()
        {
            DAL.FJScanDB.CategoriesDataTable dt = GetData();
            // This extra row exists only in the in-memory table and nothing here writes it to the
            // database; its ID of -1 places it before any row with a larger ID.
            DAL.FJScanDB.CategoriesRow allRow = dt.NewCategoriesRow();
            allRow.ID = -1;
            allRow.Name = "All Categories";
            dt.AddCategoriesRow(allRow);

            // The query is deferred, so the ordering by ID runs only when the caller enumerates
            // the result.
            return from row in dt
                   orderby row.ID
                   select row;
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public DAL.FJScanDB.CategoriesDataTable GetDataByCategoryID(int categoryID)
        {
            return Adapter.GetDataByCategoryID(categoryID);
        }
        
        public virtual int UpdateAll(DAL.FJScanDB.CategoriesDataTable dataTable)
        {
            return Adapter.Update(dataTable);
        }

        //insert db row
        [DataObjectMethod(DataObjectMethodType.Insert,  true)]
        public bool AddCategory(string name, string path)
        {

            DAL.FJScanDB.CategoriesDataTable dt = new DAL.FJScanDB.CategoriesDataTable();
            DAL.FJScanDB.CategoriesRow newCategoryRow = dt.NewCategoriesRow();
            newCategoryRow.Name = name;
            newCategoryRow.Path = path;
            dt.AddCategoriesRow(newCategoryRow);
            // The new row is in the Added state, so Update inserts it; any affected count other
            // than 1 returns false.
            int count = Adapter.Update(dt);
            return count == 1;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public bool UpdateCategory(DAL.FJScanDB.CategoriesRow row)
        {
            int count = Adapter.Update(row);
            return count == 1;
        }
        
        //delete
        [DataObjectMethod(DataObjectMethodType.Delete,  true)]
        public bool DeleteCategory(int categoryID)
        {
            int count = Adapter.Delete(categoryID);
            return count == 1;
        }
    }
}
