/// <summary>
/// What a thrown item does to a wild monster: lure it, distract it, or catch it.
/// </summary>
public enum CaptureItemType
{
    NBMonLureItem,
    NBMonDistractionItem,
    NBMonCaptureItem
}
