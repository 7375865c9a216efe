namespace GTLink.Tools
{
    /// <summary>Kind of the properties a ContentTypeGroup holds.</summary>
    public enum PropertyGroupType
    {
        Undefined,
        ReportProperty,
        UserDefinedProperty,
    }
}
