using System;
using System.Data;
using System.Xml.Serialization;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Data;
using DotNetNuke.Entities.Content;
using DotNetNuke.Entities.Modules;

namespace Bravatia.Modules.LastModified.Components {
    // This is the guts of the module. It does all the work to retrieve data from the database, process it, 
    // and return it to the requested

    internal class ItemController {

        #region Instance
        /// <summary>
        /// Gets an instance of the ItemController.
        /// </summary>
        public static ItemController Instance {
            // A new instance is returned on each call, and no state is kept.
            get { return new ItemController(); }
        }
        #endregion
        public DateTime GetLastModified(int Portalid) {
            // The portal id is bound to the @0 placeholder, and the procedure is run as command
            // text.
            string sql = ";EXEC Bravatia_LastModified_GetLastModified @@PortalId = @0";
            using (IDataContext ctx = DataContext.Instance()) {
                // The single scalar result is returned as a DateTime.
                return ctx.ExecuteScalar<DateTime>(CommandType.Text, sql, Portalid);
            }
        }
    }
}
