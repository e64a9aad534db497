/*
 * Tests GUID creation and ordering, and its text form, which is 32 lowercase hex digits with the
 * lowest nibble of each field first. Also tests its casts to and from System.Guid, Hash128 and
 * NetworkHash128, and the two-ulong text helpers in GuidObsoleteUtils. Bad text must give false
 * from TryParse and Empty from Parse, never an exception.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Rock.Tests
{
    public class GuidTests
    {
        [Fact]
        public void CreatedGuidsAreValidDistinctAndOrdered()
        {
            GUID a = GUID.Create(), b = GUID.Create();

            Assert.True(a.IsValid);
            Assert.True(GUID.Empty.IsZero);
            Assert.NotEqual(a, b);
            Assert.True(GUID.Empty < a && a < GUID.MaxValue);
            // The first constructor argument is the most significant one in comparisons: 1 in the
            // first field outweighs 9s in all the others.
            Assert.True(new GUID(1, 0, 0, 0) > new GUID(0, 9, 9, 9));
            var sorted = new List<GUID> { GUID.MaxValue, new GUID(0, 0, 1, 0), new GUID(0, 0, 0, 5) };
            sorted.Sort();
            // Sort follows the same order. A 1 in the third field sorts above a 5 in the fourth.
            Assert.Equal(new[] { new GUID(0, 0, 0, 5), new GUID(0, 0, 1, 0), GUID.MaxValue }, sorted);
            Assert.Equal(new GUID(1, 2, 4, 8).GetLongHash(), new GUID(1, 2, 4, 8).GetLongHash());
            // GetLongHash depends on every field, so changing only the last one changes the hash.
            Assert.NotEqual(new GUID(1, 2, 4, 8).GetLongHash(), new GUID(1, 2, 4, 9).GetLongHash());
        }

        [Fact]
        public void TextRoundTripsThroughParse()
        {
            GUID guid = GUID.Create();

            string text = guid.ToString();

            Assert.Matches("^[0-9a-f]{32}$", text);
            Assert.Equal(guid, GUID.Parse(text));
            // TryParse accepts uppercase digits, even though ToString writes lowercase.
            Assert.True(GUID.TryParse(text.ToUpperInvariant(), out GUID upper));
            Assert.Equal(guid, upper);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("0123456789abcdef")]
        [InlineData("0123456789abcdef0123456789abcdeg")]
        public void BadTextDoesNotParse(string text)
        {
            Assert.False(GUID.TryParse(text, out _));
            Assert.Equal(GUID.Empty, GUID.Parse(text));
        }

        [Fact]
        public void DigitsAreTheLowestNibbleFirst()
        {
            GUID guid = GUID.Parse("ffffcccc" + new string('0', 24));

            // Within each 8-digit field the first digit is the lowest nibble. "ffffcccc" reads as
            // the nibbles f,f,f,f,c,c,c,c from low to high, which is 0xCCCCFFFF.
            Assert.Equal(0xCCCCFFFFu, guid.Value0);
            Assert.Equal("ffffcccc" + new string('0', 24), new GUID(0xCCCCFFFF, 0, 0, 0).ToString());
        }

        [Fact]
        public void SystemGuidCastKeepsTheNText()
        {
            var system = Guid.Parse("00112233-4455-6677-8899-aabbccddeeff");

            GUID guid = system;

            // The implicit cast from System.Guid keeps the text that Guid gives with the "N"
            // format, and the explicit cast back returns the same Guid.
            Assert.Equal("00112233445566778899aabbccddeeff", guid.ToString());
            Assert.Equal(system, (Guid)guid);
            GUID created = GUID.Create();
            Assert.Equal(created.ToString(), ((Guid)created).ToString("N"));
        }

        [Fact]
        public void HashCastsShareTheSixteenByteLayout()
        {
            var guid = new GUID(1, 2, 3, 4);

            Hash128 hash = guid;
            NetworkHash128 network = guid;

            // Hash128 packs the fields in pairs, with the second field in the high half: (1, 2)
            // becomes 0x0000000200000001 and (3, 4) becomes 0x0000000400000003.
            Assert.Equal(new Hash128(0x0000000200000001, 0x0000000400000003), hash);
            Assert.Equal(guid, (GUID)hash);
            // i0 and i4 read 1 and 2, which line up with the starts of the first and second 32-bit
            // fields.
            Assert.Equal(1, network.i0);
            Assert.Equal(2, network.i4);
            Assert.Equal(guid, (GUID)network);
        }

        [Fact]
        public void ObsoleteFormatParsesBackTheTwoHalves()
        {
            string text = GuidObsoleteUtils.ToString(0x0123456789abcdef, 0xfedcba9876543210);

            GuidObsoleteUtils.Parse(text, out ulong a, out ulong b);
            // Text shorter than 32 digits ends up in the second half: "ff" gives 0 and 0xff.
            GuidObsoleteUtils.Parse("ff", out ulong shortA, out ulong shortB);

            Assert.Equal("0123456789abcdeffedcba9876543210", text);
            Assert.Equal((0x0123456789abcdefUL, 0xfedcba9876543210UL), (a, b));
            Assert.Equal((0UL, 0xffUL), (shortA, shortB));
        }
    }
}
