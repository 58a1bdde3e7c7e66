namespace ZalvaTia.DataProcess.Conversions
{
    /// <summary>
    /// Kinds of source file whose settings groups 013's FileTypeToVisibility shows.
    /// </summary>
    public enum FileType
    {
        Annotation,
        Dxf,
        Xml
    }
}
