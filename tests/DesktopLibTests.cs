/*
 * Checks the Registrator's two-way map between ids and keys, and the text of the exception report.
 */
using System;
using DesktopLib;
using Xunit;

namespace Backend.Tests
{
    [Collection("Service")]
    public class DesktopLibTests
    {
        [Fact]
        public void RegistratorKeepsOneKeyPerIdAndRefusesBadInput()
        {
            // Registering the same id as a number and as text yields the same key. GetId reads the
            // key text in either case and returns -1 for a key that was never registered. Bad
            // input throws: a negative id, key text that does not parse, and id text that is not a
            // number.
            Guid key = Registrator.Register(41);

            Assert.Equal(key, Registrator.Register("41"));
            Assert.Equal(41, Registrator.GetId(key.ToString().ToUpperInvariant()));
            Assert.True(Registrator.ContainsId(41));
            Assert.Equal(-1, Registrator.GetId(Guid.NewGuid()));
            Assert.Throws<ArgumentOutOfRangeException>(() => Registrator.Register(-1));
            Assert.Throws<ArgumentException>(() => Registrator.GetId("not a key"));
            Assert.Throws<FormatException>(() => Registrator.Register("x"));
        }

        [Fact]
        public void ExceptionReportShowsTheInnermostException()
        {
            // The report opens with its banner, labels the nested exception as level 1, and prints
            // only the inner exception's message.
            string report = new InvalidOperationException("outer message", new ArgumentException("inner cause")).ExceptionToString();

            Assert.StartsWith("------ ** Exception Report ** ------", report);
            Assert.Contains("(Inner Exception - level 1)", report);
            Assert.Contains("Exception Message:     inner cause", report);
            Assert.DoesNotContain("outer message", report);
        }
    }
}
