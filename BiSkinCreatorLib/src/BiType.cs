namespace BiSkinCreatorLib {
    /// <summary>
    /// Data type of one attribute, as named by the type-info xml.
    /// </summary>
    public enum BiType {
        eString,
        eColor,
        eInt,
        eEnum,
        ePoint,
        eRect,
        eScale,
        eExternal,
        eStyle
    }
}
