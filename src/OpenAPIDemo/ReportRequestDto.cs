/*
 * Request body for a report query: the report name, paging, the search and group columns, and the
 * names of the columns to return as one comma-joined string.
 */
using System.Collections.Generic;

namespace Lanmeria.TP.EAP.Cloud.DTO
{
    /// <summary>The request of reportQuery/reportData.</summary>
    public class ReportRequestDto
    {
        public string ReportName { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        /// <summary>
        /// Both lists start empty, so a request with no items serializes them as [] rather than
        /// null.
        /// </summary>
        public List<SearchItemDto> SearchItems { get; set; } = new List<SearchItemDto>();
        public List<GroupItemDto> GroupItems { get; set; } = new List<GroupItemDto>();
        public string ReportTableColNames { get; set; }
    }

    public class SearchItemDto
    {
        public string ColumnName { get; set; }
        public string BeginDefault { get; set; }
        public string BeginDefaultText { get; set; }
        public string EndDefault { get; set; }
        public string EndDeafultText { get; set; }
    }

    public class GroupItemDto
    {
        public string ColumnName { get; set; }
    }
}
