namespace FenraDex.F1.Generated {
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Result {
        [System.Text.Json.Serialization.JsonPropertyName("version")]
        public double Version { get; set; }

        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
        [System.Text.Json.Serialization.JsonPropertyName("game")]
        [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<ResultGame>))]
        public ResultGame Game { get; set; }

        [System.ComponentModel.DataAnnotations.Required()]
        [System.Text.Json.Serialization.JsonPropertyName("circuit")]
        public Circuit2 Circuit { get; set; } = new Circuit2();

        [System.ComponentModel.DataAnnotations.Required()]
        [System.Text.Json.Serialization.JsonPropertyName("session")]
        public Session2 Session { get; set; } = new Session2();

        [System.ComponentModel.DataAnnotations.Required()]
        [System.Text.Json.Serialization.JsonPropertyName("player")]
        public Player2 Player { get; set; } = new Player2();

        [System.ComponentModel.DataAnnotations.Required()]
        [System.Text.Json.Serialization.JsonPropertyName("fieldSectorBests")]
        public System.Collections.Generic.ICollection<FieldSectorBests2> FieldSectorBests { get; set; } = new System.Collections.ObjectModel.Collection<FieldSectorBests2>();

        [System.ComponentModel.DataAnnotations.Required()]
        [System.Text.Json.Serialization.JsonPropertyName("standings")]
        public System.Collections.Generic.ICollection<Standings2> Standings { get; set; } = new System.Collections.ObjectModel.Collection<Standings2>();

        [System.ComponentModel.DataAnnotations.Required()]
        [System.Text.Json.Serialization.JsonPropertyName("settings")]
        public System.Collections.Generic.ICollection<Settings2> Settings { get; set; } = new System.Collections.ObjectModel.Collection<Settings2>();

        [System.ComponentModel.DataAnnotations.Required()]
        [System.Text.Json.Serialization.JsonPropertyName("warnings")]
        public System.Collections.Generic.ICollection<string> Warnings { get; set; } = new System.Collections.ObjectModel.Collection<string>();

        [System.Text.Json.Serialization.JsonPropertyName("packetFormat")]
        public double PacketFormat { get; set; }

        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties {
            get {
                return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>());
            }
            set {
                _additionalProperties = value;
            }
        }
    }
}
