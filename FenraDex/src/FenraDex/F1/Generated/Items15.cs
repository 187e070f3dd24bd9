/*
 * Three data classes with the same set of fields are mapped to and from JSON by System.Text.Json.
 * Each one describes a single machine entry: Guid identifiers, a machine label and mode name, a
 * start and end time, a status enum, optional cancellation details, a pricing plan, a nested total
 * and a collection of segments. The DataAnnotations attributes are not checked during
 * deserialization; they only take effect when a validator is run on the object afterwards. The
 * three classes differ only in the enum, total and segment types they use, so an instance of one
 * class cannot be assigned to a property typed as another. No state is shared between them: each
 * instance lazily creates its own dictionary for unknown JSON members.
 */
namespace FenraDex.F1.Generated
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Use the Items15 class to access the properties of the parent element.
    /// Use the AdditionalProperties dictionary to access any undocumented additional properties.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class Items15 
    {
        /// <summary>
        /// Backing store for AdditionalProperties. It stays null until the property is first read
        /// or assigned, so instances that never touch extra members do not allocate a dictionary.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;
    
        /// <summary>
        /// Maps the JSON member "id". Guid is a value type, so Required has nothing null to reject.
        /// A payload without "id" leaves Guid.Empty.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("machineId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("modeId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }
    
        /// <summary>
        /// Validation rejects null, empty or whitespace-only text, because AllowEmptyStrings
        /// defaults to false, and rejects lengths outside 1 to 120. For example, a 121-character
        /// label fails, while "A" passes.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("machineLabel")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(120, MinimumLength = 1)]
        public string MachineLabel { get; set; }
    
        /// <summary>
        /// With AllowEmptyStrings = true, validation accepts "" but still rejects null.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("modeName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string ModeName { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }
    
        /// <summary>
        /// System.Text.Json reads ISO 8601 text into DateTimeOffset and keeps the offset it was
        /// given. A missing "startAt" leaves default(DateTimeOffset).
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("startAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("endAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }
    
        /// <summary>
        /// The converter writes the enum member's name as a JSON string and reads it back from a
        /// name. A string that matches no member of Items15Status makes deserialization throw a
        /// JsonException.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("status")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<Items15Status>))]
        public Items15Status Status { get; set; }
    
        /// <summary>
        /// Not marked Required, so null and a missing member are both valid. The same applies to
        /// CancellationNote.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("cancellationReason")]
        public string CancellationReason { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("cancellationNote")]
        public string CancellationNote { get; set; }
    
        /// <summary>
        /// Nullable, so an absent "cancelledAt" stays null. Unless the serializer options ignore
        /// nulls, it is written back as JSON null.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("cancelledAt")]
        public System.DateTimeOffset? CancelledAt { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }
    
        /// <summary>
        /// Uses the same rules as MachineLabel but allows up to 2000 characters. Empty or
        /// whitespace-only text fails Required.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("machineSpecifications")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(2000, MinimumLength = 1)]
        public string MachineSpecifications { get; set; }
    
        /// <summary>
        /// Starts as a fresh Total34, so a newly constructed object never has a null Total. An
        /// explicit JSON null still replaces it with null.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total34 Total { get; set; } = new Total34();
    
        /// <summary>
        /// Starts as an empty Collection, which fails MinLength(1). A newly constructed instance
        /// therefore fails validation until at least one Segments12 is added or deserialized in.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("segments")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Segments12> Segments { get; set; } = new System.Collections.ObjectModel.Collection<Segments12>();
    
        /// <summary>
        /// During deserialization, any JSON member whose name matches no mapped property is stored
        /// here, with its value held as a JsonElement. During serialization, the entries are
        /// written back out as top-level members, so unknown data survives a read and write round
        /// trip.
        /// </summary>
        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            // Creates the dictionary on the first read, so callers can add entries without first
            // checking for null.
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            // Assigning null is allowed. The next read then replaces it with a new, empty
            // dictionary.
            set { _additionalProperties = value; }
        }
    
    }
    
    /// <summary>
    /// Use the Items16 class to access the properties of the parent element.
    /// Use the AdditionalProperties dictionary to access any undocumented additional properties.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class Items16 
    {
        /// <summary>
        /// Holds the lazily created extension dictionary for this Items16 instance only; it is
        /// never shared with other objects.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;
    
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("machineId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("modeId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("machineLabel")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(120, MinimumLength = 1)]
        public string MachineLabel { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("modeName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string ModeName { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("startAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("endAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }
    
        /// <summary>
        /// Uses the same string conversion as Items15.Status, but reads and writes the members of
        /// Items16Status. Names are therefore checked against that enum and no other.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("status")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<Items16Status>))]
        public Items16Status Status { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("cancellationReason")]
        public string CancellationReason { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("cancellationNote")]
        public string CancellationNote { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("cancelledAt")]
        public System.DateTimeOffset? CancelledAt { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("machineSpecifications")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(2000, MinimumLength = 1)]
        public string MachineSpecifications { get; set; }
    
        /// <summary>
        /// Typed as Total35, which is why an Items15 total cannot be placed here directly.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total35 Total { get; set; } = new Total35();
    
        /// <summary>
        /// Starts as an empty Collection of Segments13, so validation fails until it holds at least
        /// one element. Deserialization replaces this default collection with the one built from
        /// the payload.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("segments")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Segments13> Segments { get; set; } = new System.Collections.ObjectModel.Collection<Segments13>();
    
        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            // Uses the same null-coalescing assignment as Items15: the first read stores a new
            // Dictionary, and later reads return that same instance.
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    
    }
    
    /// <summary>
    /// Use the Items17 class to access the properties of the parent element.
    /// Use the AdditionalProperties dictionary to access any undocumented additional properties.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class Items17 
    {
        /// <summary>
        /// Stays null until AdditionalProperties is first read or assigned, as in the other two
        /// classes.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;
    
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("machineId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("modeId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("machineLabel")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(120, MinimumLength = 1)]
        public string MachineLabel { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("modeName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string ModeName { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("startAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("endAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }
    
        /// <summary>
        /// Converts Items17Status values to and from their member names. A JSON number is also
        /// accepted on read, because integer values are allowed by default.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("status")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<Items17Status>))]
        public Items17Status Status { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("cancellationReason")]
        public string CancellationReason { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("cancellationNote")]
        public string CancellationNote { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("cancelledAt")]
        public System.DateTimeOffset? CancelledAt { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("machineSpecifications")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(2000, MinimumLength = 1)]
        public string MachineSpecifications { get; set; }
    
        /// <summary>
        /// Defaults to a new Total36 instance, so a freshly created object always has a non-null
        /// total.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total36 Total { get; set; } = new Total36();
    
        /// <summary>
        /// Segments14 elements go here. An empty collection, including this initial default, fails
        /// the MinLength(1) check whenever the object is validated.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("segments")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Segments14> Segments { get; set; } = new System.Collections.ObjectModel.Collection<Segments14>();
    
        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            // Lazily creates the extension dictionary, so unknown members from the JSON payload
            // can be added without a null check.
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            // Replacing the dictionary drops any extra members collected so far. The new
            // dictionary's contents are what serialization writes out next.
            set { _additionalProperties = value; }
        }
    
    }
}
