
/*
 * Holds a set of non-negative counters plus a nested Collections2 object read from and written to
 * JSON. Unmatched keys are kept in AdditionalProperties so they round-trip.
 */
namespace FenraDex.F1.Generated
{
    using System = global::System;
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Response47
    {
        [global::System.Text.Json.Serialization.JsonPropertyName("totalBookings")]
        [global::System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int TotalBookings { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("onlineBookings")]
        [global::System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int OnlineBookings { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("walkInBookings")]
        [global::System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int WalkInBookings { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("reservedMachines")]
        [global::System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int ReservedMachines { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("availableMachines")]
        [global::System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int AvailableMachines { get; set; }
        
        [global::System.Text.Json.Serialization.JsonPropertyName("pendingCollection")]
        [global::System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int PendingCollection { get; set; }
        
        /// <summary>
        /// Pre-created so an omitted "collections" key yields an empty Collections2. An explicit
        /// null replaces it.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("collections")]
        [global::System.ComponentModel.DataAnnotations.Required]
        public Collections2 Collections { get; set; } = new Collections2();
        
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [global::System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            // Lazily created, so the getter never returns null. It gathers unknown keys on read
            // and emits them on write.
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    
    }

}
