/// <summary>
/// Which info board CommonInfoBroad shows; the id comes back with OnInfoBoardYes / OnInfoBoardBack.
/// </summary>
public enum Board
{
    EXIT_GAME,
    UNLOCK_CHARACTER,
    NEED_GOLD,
    NEED_DIAMOND,
    NEED_DIAMOND_TO_BUY_GOLD,
    INNATE_REQDIAMOND,
    ITEM_RECOMMENDCHEESS,
    SWITCH_CHARACTER,
    PURCHASE_PACK,
    QUICKLEVEL,
    NET_INAVALIABLE,
    ENDLESS_GAME_MODE_CONDITION,
    DOWNLOAD_EXTERN_PACKAGE,
    DOWNLOAD_ERROR,
    // The shop's not-enough-gold board asks whether to buy gold; its Yes comes back as
    // OUT_OF_GOLD, which opens the gold packs.
    OUT_OF_GOLD = NEED_GOLD,
}
