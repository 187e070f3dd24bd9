/*
 * Checks that generated model date fields read and write JSON "yyyy-MM-dd" strings as midnight-UTC
 * DateTimeOffset values, and that a null date stays null.
 */
using System.Text.Json;
using FenraDex.F1.Generated;

namespace CafeF1.Tests;

public class GeneratedModelTests
{
    [Fact]
    public void SchemaDatesReadAndWriteAsYearMonthDay()
    {
        var filters = JsonSerializer.Deserialize<BookingFilters>("""{"date":"2026-12-13"}""")!;
        Assert.Equal(new DateTimeOffset(2026, 12, 13, 0, 0, 0, TimeSpan.Zero), filters.Date);

        var booking = JsonSerializer.Deserialize<Anonymous>("""{"codeIssueDate":"2026-01-31"}""")!;
        Assert.Equal(new DateTimeOffset(2026, 1, 31, 0, 0, 0, TimeSpan.Zero), booking.CodeIssueDate);
        Assert.Contains("\"codeIssueDate\":\"2026-01-31\"", JsonSerializer.Serialize(booking));
        Assert.Null(JsonSerializer.Deserialize<Anonymous>("""{"codeIssueDate":null}""")!.CodeIssueDate);
    }
}
