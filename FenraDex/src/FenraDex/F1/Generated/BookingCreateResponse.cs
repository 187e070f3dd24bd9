/*
 * Models the JSON body returned when a booking is created, bound to camelCase JSON names by
 * System.Text.Json. Enum properties go through JsonStringEnumConverter, so they are written as
 * member names rather than the numeric codes listed in their summaries, though numbers are still
 * accepted on read by default. The DataAnnotations attributes only take effect when something runs
 * validation over an instance, since the serializer does not enforce them. Total, AmountDue, Cafe
 * and Items start as new empty objects, but a JSON null for them still replaces that default.
 */
using global::System.Linq;
using global::System.Text.Json.Serialization;
using global::System.Collections.Generic;
using global::System.ComponentModel.DataAnnotations;

namespace FenraDex.F1.Generated
{
    using System = global::System;
    /// <summary>
    /// Reserva
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class BookingCreateResponse
    {
        /// <summary>
        /// Backing store for AdditionalProperties; it stays null until the getter first runs, so
        /// instances that never touch extra members allocate no dictionary.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        /// <summary>
        /// Required can never fail on a Guid because a value type is never null, so a missing id
        /// deserializes to Guid.Empty and still passes validation; the same holds for CreatedAt and
        /// UpdatedAt.
        /// </summary>
        [JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }

        /// <summary>
        /// 1: Caixa | 2: Fatura
        /// </summary>
        [JsonPropertyName("type")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<BookingCreateResponseType>))]
        public BookingCreateResponseType Type { get; set; }

        /// <summary>
        /// Credito: 2 | Dinheiro: 1
        /// </summary>
        [JsonPropertyName("paymentMode")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<BookingCreateResponsePaymentMode>))]
        public BookingCreateResponsePaymentMode PaymentMode { get; set; }

        /// <summary>
        /// Coletado: 1 | Pendente: 2 | Não coletado: 3 | Dinheiro não coletado: 4
        /// </summary>
        [JsonPropertyName("collectionState")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<BookingCreateResponseCollectionState>))]
        public BookingCreateResponseCollectionState CollectionState { get; set; }

        /// <summary>
        /// Pagamentos
        /// </summary>
        [JsonPropertyName("collectionPayments")]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public System.Collections.Generic.ICollection<CollectionPayments3> CollectionPayments { get; set; }

        /// <summary>
        /// Nullable, so a missing or null collectedAt stays null instead of becoming
        /// DateTimeOffset.MinValue, and it uses the default converter, unlike CodeIssueDate.
        /// </summary>
        [JsonPropertyName("collectedAt")]
        public System.Nullable<System.DateTimeOffset> CollectedAt { get; set; }

        /// <summary>
        /// Código de recebimento
        /// </summary>
        [JsonPropertyName("code")]
        [System.ComponentModel.DataAnnotations.RegularExpression("^\\d{4}$")]
        public string Code { get; set; }

        /// <summary>
        /// Goes through DateFormatConverter instead of the default DateTimeOffset handling; the
        /// four-digit pattern on Code above lets null or empty through, because
        /// RegularExpressionAttribute treats those as valid.
        /// </summary>
        [JsonPropertyName("codeIssueDate")]
        [JsonConverter(typeof(DateFormatConverter))]
        public System.Nullable<System.DateTimeOffset> CodeIssueDate { get; set; }

        /// <summary>
        /// Nome do cliente
        /// </summary>
        [JsonPropertyName("customerName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string CustomerName { get; set; }


        /// <summary>
        /// Nome do destinatário
        /// </summary>
        [JsonPropertyName("guestName")]
        public string GuestName { get; set; }


        /// <summary>
        /// Telefone do destinatário
        /// </summary>
        [JsonPropertyName("guestPhone")]
        public string GuestPhone { get; set; }

        [JsonPropertyName("createdAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset CreatedAt { get; set; }

        [JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        /// <summary>
        /// Cálculo dos valores
        /// </summary>
        [JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total6 Total { get; set; } = new Total6();

        /// <summary>
        /// Cálculo dos valores das máquinas e situação de cobrança
        /// </summary>
        [JsonPropertyName("amountDue")]
        [System.ComponentModel.DataAnnotations.Required]
        public AmountDue3 AmountDue { get; set; } = new AmountDue3();

        /// <summary>
        /// Dados do café e do usuário
        /// </summary>
        [JsonPropertyName("cafe")]
        [System.ComponentModel.DataAnnotations.Required]
        public Cafe3 Cafe { get; set; } = new Cafe3();

        /// <summary>
        /// Listas itens da reserva de caixa ou fatura
        /// </summary>
        [JsonPropertyName("items")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Items4> Items { get; set; } =
            new System.Collections.ObjectModel.Collection<Items4>();

        /// <summary>
        /// During deserialization System.Text.Json puts every JSON member that matches no property
        /// into this dictionary, and when serializing it writes the entries back as top-level
        /// members.
        /// </summary>
        [JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            // Creates the dictionary on first read, so the serializer and callers never get null,
            // even after the setter stored null.
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }
}
