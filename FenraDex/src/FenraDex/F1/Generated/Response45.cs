
/*
 * Same field layout and JSON keys as Anonymous, bound to the Response45-prefixed enums and their
 * own numbered nested types. Reading fills each property by its JSON key and converts the three
 * enums from their string names. Any other key lands in AdditionalProperties and is written back
 * out on serialization. Ranges, lengths and patterns are only enforced when a DataAnnotations
 * validator is run over the object.
 */
namespace FenraDex.F1.Generated
{
    using System = global::System;
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Response45
    {
        [global::System.Text.Json.Serialization.JsonPropertyName("id")]
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }
        
        /// <summary>
        /// Type is carried as a member name of Response45Type. An unrecognised string stops
        /// deserialization with a JsonException instead of defaulting.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("type")]
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::System.Text.Json.Serialization.JsonConverter(typeof(global::System.Text.Json.Serialization.JsonStringEnumConverter<Response45Type>))]
        public Response45Type Type { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("paymentMode")]
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::System.Text.Json.Serialization.JsonConverter(typeof(global::System.Text.Json.Serialization.JsonStringEnumConverter<Response45PaymentMode>))]
        public Response45PaymentMode PaymentMode { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("collectionState")]
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::System.Text.Json.Serialization.JsonConverter(typeof(global::System.Text.Json.Serialization.JsonStringEnumConverter<Response45CollectionState>))]
        public Response45CollectionState CollectionState { get; set; }
        
        /// <summary>
        /// Left null when "collectionPayments" is missing, which passes validation. A present list
        /// must hold between 1 and 20 entries, so 0 or 21 entries fail.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("collectionPayments")]
        [global::System.ComponentModel.DataAnnotations.MinLength(1)]
        [global::System.ComponentModel.DataAnnotations.MaxLength(20)]
        public System.Collections.Generic.ICollection<CollectionPayments6> CollectionPayments { get; set; }
        
        /// <summary>
        /// Total, AmountDue and Cafe are pre-created, so a payload without these keys yields empty
        /// nested objects, not nulls. A literal null in the JSON still sets them to null.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("total")]
        [global::System.ComponentModel.DataAnnotations.Required]
        public Total10 Total { get; set; } = new Total10();
        
        [global::System.Text.Json.Serialization.JsonPropertyName("amountDue")]
        [global::System.ComponentModel.DataAnnotations.Required]
        public AmountDue6 AmountDue { get; set; } = new AmountDue6();
        
        [global::System.Text.Json.Serialization.JsonPropertyName("collectedAt")]
        public System.DateTimeOffset? CollectedAt { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("cafe")]
        [global::System.ComponentModel.DataAnnotations.Required]
        public Cafe6 Cafe { get; set; } = new Cafe6();
        
        /// <summary>
        /// Exactly four digits are accepted by the validator, e.g. "9031". "903", "9031a" and
        /// "90310" are rejected. Null is not tested against the pattern.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("code")]
        [global::System.ComponentModel.DataAnnotations.RegularExpression(@"^\d{4}$")]
        public string Code { get; set; }
        
        /// <summary>
        /// Only this property goes through DateFormatConverter. Every other DateTimeOffset here
        /// uses the default System.Text.Json format.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("codeIssueDate")]
        [global::System.Text.Json.Serialization.JsonConverter(typeof(DateFormatConverter))]
        public System.DateTimeOffset? CodeIssueDate { get; set; }
        
        /// <summary>
        /// Starts empty rather than null, so validation of a new object fails on MinLength(1) until
        /// Items holds one entry.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("items")]
        [global::System.ComponentModel.DataAnnotations.Required]
        [global::System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Items10> Items { get; set; } = new System.Collections.ObjectModel.Collection<Items10>();
        
        /// <summary>
        /// An empty string satisfies Required here because AllowEmptyStrings is true. Null does
        /// not.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("customerName")]
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string CustomerName { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("guestName")]
        public string GuestName { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("guestPhone")]
        public string GuestPhone { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("createdAt")]
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset CreatedAt { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("updatedAt")]
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }
        
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [global::System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            // Lazily creates the dictionary, so reads after assigning null yield a new empty one.
            // Unknown JSON keys are collected here on read and emitted back as top-level keys on
            // write.
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    
    }

}
