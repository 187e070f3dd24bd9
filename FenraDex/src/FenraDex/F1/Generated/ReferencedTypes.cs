namespace FenraDex.F1.Generated
{
    // Schema types that the generated models name but whose definitions were not generated:
    // enums where a model converts or nulls them as values, empty classes elsewhere.
    public enum BookingCreateResponseCollectionState { }
    /// <summary>
    /// Every enum here is empty, so its only default is 0, and 0 has no member name. A model
    /// property of one of these types holds 0 until it is set, and no JSON string name can map onto
    /// a member.
    /// </summary>
    public enum BookingCreateResponsePaymentMode { }
    public enum BookingCreateResponseType { }
    public enum BookingDetailCollectionState { }
    public enum BookingDetailPaymentMode { }
    public enum BookingDetailType { }
    public enum BookingFiltersCollectionState { }
    public enum BookingFiltersItemStatus { }
    public enum BookingFiltersPaymentMode { }
    public enum BookingFiltersType { }
    public enum BookingItemDetailStatus { }
    public enum BookingItemSummaryStatus { }
    public enum BookingSummaryCollectionState { }
    public enum BookingSummaryPaymentMode { }
    public enum BookingSummaryType { }
    public enum CollectionState2 { }
    public enum CollectionState3 { }
    public enum Items17Status { }
    public enum Items18Status { }
    public enum Items19Status { }
    public enum Items4Status { }
    public enum Items9Status { }
    public enum PastCollectionState { }
    public enum PastPaymentMode { }
    public enum PastType { }
    public enum PaymentMode2 { }
    public enum PaymentMode3 { }
    public enum RaceResultDocumentGame { }
    public enum Response45CollectionState { }
    public enum Response45PaymentMode { }
    public enum Response45Type { }
    public enum Response46CollectionState { }
    public enum Response46PaymentMode { }
    public enum Response46Type { }
    public enum Result2Game { }
    public enum ResultGame { }
    /// <summary>
    /// Inside this namespace the bare name Type binds to this enum rather than System.Type, which
    /// is why the converter below spells out System.Type in full.
    /// </summary>
    public enum Type { }
    public enum Type2 { }
    public enum UpcomingCollectionState { }
    public enum UpcomingPaymentMode { }
    public enum UpcomingType { }

    /// <summary>
    /// These classes declare no members and no extension data. With default serializer options, any
    /// object read into one is discarded and writes back as {}. A Required property of such a type
    /// passes validation only because the reference is not null.
    /// </summary>
    public class AmountDue { }
    public class AmountDue14 { }
    public class AmountDue15 { }
    public class AmountDue2 { }
    public class AmountDue3 { }
    public class AmountDue5 { }
    public class AmountDue6 { }
    public class AmountDue7 { }
    public class Body { }
    public class Body10 { }
    public class Body11 { }
    public class Body12 { }
    public class Body14 { }
    public class Body16 { }
    public class Body18 { }
    public class Body19 { }
    public class Body2 { }
    public class Body21 { }
    public class Body22 { }
    public class Body24 { }
    public class Body25 { }
    public class Body26 { }
    public class Body27 { }
    public class Body28 { }
    public class Body3 { }
    public class Body4 { }
    public class Body5 { }
    public class Body6 { }
    public class Body7 { }
    public class Body8 { }
    public class Body9 { }
    /// <summary>
    /// Inside this namespace the name Cafe binds to this class, so code here that needs the
    /// Cafe.F1.Core namespace has to reach it through global::.
    /// </summary>
    public class Cafe { }
    public class Cafe14 { }
    public class Cafe15 { }
    public class Cafe2 { }
    public class Cafe3 { }
    public class Cafe5 { }
    public class Cafe6 { }
    public class Cafe7 { }
    public class Circuit { }
    public class Circuit2 { }
    public class Circuit3 { }
    public class CollectionPayments { }
    public class CollectionPayments14 { }
    public class CollectionPayments15 { }
    public class CollectionPayments2 { }
    public class CollectionPayments3 { }
    public class CollectionPayments5 { }
    public class CollectionPayments6 { }
    public class CollectionPayments7 { }
    public class Collections2 { }
    public class FieldSectorBests { }
    public class FieldSectorBests2 { }
    public class FieldSectorBests3 { }
    public class Items2 { }
    public class Items3 { }
    public class Laps { }
    public class Laps2 { }
    public class Laps3 { }
    public class Response { }
    public class Response10 { }
    public class Response11 { }
    public class Response148 { }
    public class Response149 { }
    public class Response150 { }
    public class Response151 { }
    public class Response152 { }
    public class Response2 { }
    public class Response205 { }
    public class Response206 { }
    public class Response207 { }
    public class Response230 { }
    public class Response232 { }
    public class Response233 { }
    public class Response253 { }
    public class Response254 { }
    public class Response255 { }
    public class Response263 { }
    public class Response264 { }
    public class Response27 { }
    public class Response28 { }
    public class Response29 { }
    public class Response30 { }
    public class Response31 { }
    public class Response32 { }
    public class Response33 { }
    public class Response34 { }
    public class Response35 { }
    public class Response36 { }
    public class Response37 { }
    public class Response38 { }
    public class Response39 { }
    public class Response4 { }
    public class Response40 { }
    public class Response41 { }
    public class Response42 { }
    public class Response43 { }
    public class Response44 { }
    public class Response48 { }
    public class Response49 { }
    public class Response5 { }
    public class Response6 { }
    public class Response7 { }
    public class Response8 { }
    public class Response9 { }
    public class SectorBests { }
    public class SectorBests2 { }
    public class SectorBests3 { }
    public class Segments10 { }
    public class Segments11 { }
    public class Segments12 { }
    public class Segments13 { }
    public class Segments14 { }
    public class Segments2 { }
    public class Segments5 { }
    public class Segments7 { }
    public class Segments8 { }
    public class Segments9 { }
    public class Session { }
    public class Session2 { }
    public class Session3 { }
    public class Settings { }
    public class Settings2 { }
    public class Settings3 { }
    public class Total10 { }
    public class Total11 { }
    public class Total2 { }
    public class Total21 { }
    public class Total22 { }
    public class Total23 { }
    public class Total28 { }
    public class Total29 { }
    public class Total3 { }
    public class Total30 { }
    public class Total31 { }
    public class Total32 { }
    public class Total33 { }
    public class Total34 { }
    public class Total35 { }
    public class Total36 { }
    public class Total37 { }
    public class Total38 { }
    public class Total4 { }
    public class Total5 { }
    public class Total6 { }
    public class Total9 { }

    /// <summary>
    /// Reads and writes the schema's <c>date</c> format (yyyy-MM-dd) as a midnight UTC
    /// <see cref="System.DateTimeOffset"/>; a nullable property takes null for a JSON null.
    /// </summary>
    public sealed class DateFormatConverter : System.Text.Json.Serialization.JsonConverter<System.DateTimeOffset>
    {
        /// <summary>
        /// Month is MM and must stay upper-case, because lower-case mm would read minutes.
        /// </summary>
        private const string Format = "yyyy-MM-dd";

        /// <summary>
        /// ParseExact accepts only the exact pattern, so a value that carries a time part or an
        /// offset throws FormatException. AssumeUniversal gives the result a zero offset.
        /// </summary>
        public override System.DateTimeOffset Read(
            ref System.Text.Json.Utf8JsonReader reader,
            System.Type typeToConvert,
            System.Text.Json.JsonSerializerOptions options) =>
            System.DateTimeOffset.ParseExact(
                reader.GetString()!,
                Format,
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AssumeUniversal);

        /// <summary>
        /// ToString uses the value's own clock time and drops the time and offset. A value with a
        /// non-zero offset therefore writes its local calendar day, and reading it back gives
        /// midnight UTC of that day.
        /// </summary>
        public override void Write(
            System.Text.Json.Utf8JsonWriter writer,
            System.DateTimeOffset value,
            System.Text.Json.JsonSerializerOptions options) =>
            writer.WriteStringValue(value.ToString(Format, System.Globalization.CultureInfo.InvariantCulture));
    }
}
