/*
 * Sort orders by name or by date, each ascending or descending.
 */
namespace VMDPlayPlugin.Core {
    public enum SortType {
        Name_Asc,
        Name_Desc,
        Date_Asc,
        Date_Desc,
    }
}
