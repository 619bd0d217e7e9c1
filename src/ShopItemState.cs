/// <summary>
/// ShopItemState
/// A shop cell's state. Empty is None: such a cell is hidden.
/// </summary>
public enum ShopItemState
{
    None,
    Empty = None,
    Used,
    Normal,
    Locked,
    ReadyToBuy
}
