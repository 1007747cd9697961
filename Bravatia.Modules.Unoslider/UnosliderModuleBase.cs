/*
 * Base for the module's controls. It adds ItemId, the ItemId query-string value converted to an
 * integer, or -1 when that parameter is absent.
 */
using System;

using DotNetNuke.Entities.Modules;

namespace Bravatia.Modules.Unoslider
{
	public class UnosliderModuleBase : PortalModuleBase
	{
        public int ItemId
        {
            get
            {
                var itemId = Request.QueryString["ItemId"];

                if (itemId != null)
                {
                    return Convert.ToInt32(itemId);
                }

                return -1;
            }
        }
    }
}
