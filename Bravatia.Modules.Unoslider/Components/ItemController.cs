/*
 * Maps the Bravatia_Unoslider table to slide records and offers create, read, update and delete
 * calls through the DNN data layer. Each call opens its own data context and disposes it before
 * returning, so no repository state carries over between calls. The import and export code reads a
 * module's items with GetItems and adds them with CreateItem. The view reads only the items
 * currently showing, with GetItemsByFilter.
 */
namespace Bravatia.Modules.Unoslider.Components
{
    #region Using directives

    using DotNetNuke.ComponentModel.DataAnnotations;
    using DotNetNuke.Data;
    using System.Collections.Generic;
    using System;
    using System.Data;
    using System.Web.Caching;
    #endregion

    /// <summary>
    /// ItemId is generated by the database, so an inserted item needs no key set. Records are
    /// cached under "Items" for 20 minutes and kept apart per ModuleId.
    /// </summary>
    [TableName("Bravatia_Unoslider")]
    [PrimaryKey("ItemId", AutoIncrement = true)]
    [Cacheable("Items", CacheItemPriority.Normal, 20)] // Enable caching and set cache refresh properties
    [Scope("ModuleId")] // Specify the scope of the cache
    class Item
    {
        public int ItemId { get; set; }
        public bool IsEnabled { get; set; }
        public int SortOrder { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Caption { get; set; }
        public string Image { get; set; }
        public string Url { get; set; }
        public Boolean UrlNewWindow { get; set; }
        public int ModuleId { get; set; }
        public int CreatedByUserId { get; set; }
        public int LastModifiedByUserId { get; set; }
        public DateTime CreatedOnDate { get; set; }
        public DateTime LastModifiedOnDate { get; set; }
    }

    class ItemController
    {
        public static ItemController Instance
        {
            // Each read builds a fresh controller, which holds no fields.
            get { return new ItemController(); }
        }

        public void CreateItem(Item t)
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<Item>();
                rep.Insert(t);
            }
        }


        public void DeleteItem(int itemId, int moduleId)
        {
            // The lookup is scoped to moduleId, so only an item of that module can be found here.
            Item t = GetItem(itemId, moduleId);
            DeleteItem(t);
        }

        public void DeleteItem(Item t)
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<Item>();
                rep.Delete(t);
            }
        }

        public void UpdateItem(Item t)
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<Item>();
                rep.Update(t);
            }
        }

        public Item GetItem(int itemId, int moduleId)
        {
            Item t;
            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<Item>();
                t = rep.GetById<int, int>(itemId, moduleId);
            }
            return t;
        }

        public IEnumerable<Item> GetItems(int moduleId)
        {
            IEnumerable<Item> items;
            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<Item>();
                // Returns every item of the module in SortOrder order, whether or not it is
                // enabled or in date.
                items = rep.Find("Where (ModuleId = @0) Order By SortOrder", moduleId);
            }
            return items;
        }

        public IEnumerable<Item> GetItemsByFilter(int moduleId)
        {
            // getdate() uses the database server's clock, and an item shows only while StartDate
            // <= now < EndDate, so an EndDate equal to now already hides it. DNN replaces
            // {databaseOwner} and {objectQualifier} with the installation's schema owner and table
            // prefix.
            string query = "SELECT * FROM {databaseOwner}[{objectQualifier}Bravatia_Unoslider] where ModuleId = @0 AND IsEnabled = 1 AND StartDate <= getdate() AND EndDate > getdate() Order By SortOrder asc";
            using (IDataContext ctx = DataContext.Instance())
            {
                return ctx.ExecuteQuery<Item>(CommandType.Text, query, moduleId);
            }
        }
    }
}
