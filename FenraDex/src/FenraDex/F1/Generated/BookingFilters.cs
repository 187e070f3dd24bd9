/*
 * Carries booking search criteria, bound to camelCase JSON names by System.Text.Json, with the
 * enum criteria written as member names through JsonStringEnumConverter. Every criterion except
 * Code is a non-nullable value type, so an absent member leaves its default
 * (DateTimeOffset.MinValue, Guid.Empty or the enum's zero value). With default serializer options,
 * those defaults are still written out on serialization.
 */
using global::System.Linq;
using global::System.Text.Json.Serialization;
using global::System.Collections.Generic;
using global::System.ComponentModel.DataAnnotations;

namespace FenraDex.F1.Generated
{
    using System = global::System;
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class BookingFilters
    {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        /// <summary>
        /// Date passes through DateFormatConverter, while StartAt and EndAt below use the default
        /// DateTimeOffset format, so the two date styles can differ on the wire.
        /// </summary>
        [JsonPropertyName("date")]
        [JsonConverter(typeof(DateFormatConverter))]
        public System.DateTimeOffset Date { get; set; }

        [JsonPropertyName("startAt")]
        public System.DateTimeOffset StartAt { get; set; }

        [JsonPropertyName("endAt")]
        public System.DateTimeOffset EndAt { get; set; }

        /// <summary>
        /// Consulta fatura ou caixa.
        /// </summary>
        [JsonPropertyName("type")]
        [JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<BookingFiltersType>))]
        public BookingFiltersType Type { get; set; }

        /// <summary>
        /// Existem situações relacionadas ao equipamento diferentes de “Normal”? Ex.: Consulta equipamentos movimentados com problemas, ativação posterior, desativação prévia, manutenção.
        /// </summary>
        [JsonPropertyName("itemStatus")]
        [JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<BookingFiltersItemStatus>))]
        public BookingFiltersItemStatus ItemStatus { get; set; }

        /// <summary>
        /// Since null is not allowed, an unset machine criterion carries Guid.Empty.
        /// </summary>
        [JsonPropertyName("machineId")]
        public System.Guid MachineId { get; set; }

        /// <summary>
        /// The four-digit pattern is only checked when validation runs, and null or empty counts as
        /// valid, so an unset code passes.
        /// </summary>
        [JsonPropertyName("code")]
        [System.ComponentModel.DataAnnotations.RegularExpression("^\\d{4}$")]
        public string Code { get; set; }

        [JsonPropertyName("codeIssueDate")]
        [JsonConverter(typeof(DateFormatConverter))]
        public System.DateTimeOffset CodeIssueDate { get; set; }

        /// <summary>
        /// Dinheiro:1 | Crédito: 2
        /// </summary>
        [JsonPropertyName("paymentMode")]
        [JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<BookingFiltersPaymentMode>))]
        public BookingFiltersPaymentMode PaymentMode { get; set; }

        /// <summary>
        /// Coletado:1 | Pendente:2 | Não coletado:3 | Dinheiro não coletado:4
        /// </summary>
        [JsonPropertyName("collectionState")]
        [JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<BookingFiltersCollectionState>))]
        public BookingFiltersCollectionState CollectionState { get; set; }


        /// <summary>
        /// Unknown JSON members land here on read and are written back on serialization; the getter
        /// creates the dictionary on first access, so it never returns null.
        /// </summary>
        [JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }
}
