namespace GTLink.Tools
{
    /// <summary>Where a property of a model object is read from; Default tries the report property first, then the UDA.</summary>
    public enum ModelObjectPropertyType
    {
        Undefined,
        Default,
        ReportProperty,
        UserDefinedProperty,
    }

    /// <summary>One property of a model object: its name, value type and kind (see PropertyHelper for its text form).</summary>
    public class ModelObjectPropertyDefinition
    {
        public string Name { get; set; }
        public AttributesIO.AttributeValueTypeEnum ValueType { get; set; }
        public ModelObjectPropertyType PropertyType { get; set; }
    }
}
