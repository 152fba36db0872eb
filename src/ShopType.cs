/// <summary>
/// Shop products kept as counted items (RecordData shop item counts are keyed by product id).
/// NoEmpty is product 18, the item box bought in ShopMenu, which keeps mines from emptying.
/// </summary>
public enum ShopType
{
    NoEmpty = 18
}
