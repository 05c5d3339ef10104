namespace BiSkinCreatorLib {
    /// <summary>
    /// Where a category or attribute value comes from: nowhere (default), gen.ini, or the file
    /// itself.
    /// </summary>
    public enum BiBelongTo {
        eDefualt,
        eGen,
        eSubFile
    }
}
