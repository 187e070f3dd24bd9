#pragma warning disable CS0108, CS0162, CS0219, CS0612, CS1591, CS8073, CS8765, CS8766
namespace FenraDex.F1.Generated {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class PairingChallenge {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [System.Text.Json.Serialization.JsonPropertyName("code")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(128, MinimumLength = 16)]
        public string Code { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("pairingUrl")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Uri PairingUrl { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("expiresAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset ExpiresAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("machineLabel")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string MachineLabel { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("cafeName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string CafeName { get; set; }


        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class AuthorizeChunkRequest {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [System.Text.Json.Serialization.JsonPropertyName("chunkId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid ChunkId { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("sequence")]
        [System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int Sequence { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("sha256")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[a-f0-9]{64}$")]
        public string Sha256 { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("compressedBytes")]
        [System.ComponentModel.DataAnnotations.Range(1, 8388608)]
        public int CompressedBytes { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("uncompressedBytes")]
        [System.ComponentModel.DataAnnotations.Range(1, 33554432)]
        public int UncompressedBytes { get; set; }


        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class RaceResultDocument {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [System.Text.Json.Serialization.JsonPropertyName("version")]
        public double Version { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("game")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<RaceResultDocumentGame>))]
        public RaceResultDocumentGame Game { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("packetFormat")]
        public double PacketFormat { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("circuit")]
        [System.ComponentModel.DataAnnotations.Required]
        public Circuit Circuit { get; set; } = new Circuit();

        [System.Text.Json.Serialization.JsonPropertyName("session")]
        [System.ComponentModel.DataAnnotations.Required]
        public Session Session { get; set; } = new Session();

        [System.Text.Json.Serialization.JsonPropertyName("player")]
        [System.ComponentModel.DataAnnotations.Required]
        public Player Player { get; set; } = new Player();

        [System.Text.Json.Serialization.JsonPropertyName("fieldSectorBests")]
        [System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.ICollection<FieldSectorBests> FieldSectorBests { get; set; } = new System.Collections.ObjectModel.Collection<FieldSectorBests>();

        [System.Text.Json.Serialization.JsonPropertyName("standings")]
        [System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.ICollection<Standings> Standings { get; set; } = new System.Collections.ObjectModel.Collection<Standings>();

        [System.Text.Json.Serialization.JsonPropertyName("settings")]
        [System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.ICollection<Settings> Settings { get; set; } = new System.Collections.ObjectModel.Collection<Settings>();

        [System.Text.Json.Serialization.JsonPropertyName("warnings")]
        [System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.ICollection<string> Warnings { get; set; } = new System.Collections.ObjectModel.Collection<string>();


        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }
}

#pragma warning restore 1591
