/// <summary>
/// Four kinds of in-app purchase engagement, with NONE meaning no engagement.
/// </summary>
public enum IAPEngagementType
{
    NONE,
    OVERLAY,
    END_CARD,
    AUTOMATIC
}
