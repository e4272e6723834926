/*
 * Exercises the shared message base: a binary Pack/Unpack that puts the protocol ID first, and a
 * comma-separated text form written by ToString and read by Parse. The test message declares one
 * field of each supported kind, including an inherited field, a byte enum, arrays, lists and
 * nested records. Sample fills these fields with edge values: negatives, unsigned values above the
 * signed range, and strings that contain separators, braces, a backslash and non-ASCII text.
 * AssertSame compares two messages field by field, because TestMessage has no value equality of
 * its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace Oblefen.Tests
{
    public class ProtocolBaseTests
    {
        /// <summary>
        /// B is set to 200 so that the enum's underlying byte shows up as 200 in the text form.
        /// </summary>
        public enum TestKind : byte { None, A, B = 200 }

        public class TestRecord
        {
            public uint uID;
            public string pName = string.Empty;
            /// <summary>
            /// The default record holds two zeros, and a fresh message is compared against that
            /// default when nulls are packed.
            /// </summary>
            public int[] nValues = new int[2];
        }

        /// <summary>
        /// The field in this base class lets the tests show that inherited fields are packed ahead
        /// of the derived class's fields.
        /// </summary>
        public class TestMessageBase : ProtocolBase
        {
            public long lFirst;
        }

        public class TestMessage : TestMessageBase
        {
            /// <summary>
            /// The constructor sets ID. Tests that reset ID to 0 before Unpack can then prove that
            /// the ID is read back from the bytes.
            /// </summary>
            public TestMessage() { ID = ProtocolID.C2A_RequestConnect; }
            public byte uByte;
            public sbyte cSByte;
            public short sShort;
            public ushort wUShort;
            public int nInt;
            public uint uUInt;
            public ulong uULong;
            public float fFloat;
            public double dDouble;
            public bool bFlag;
            public string pText = string.Empty;
            public TestKind eKind;
            public uint[] uArray = new uint[0];
            public List<string> pList = new List<string>();
            public TestRecord pRecord = new TestRecord();
            public TestRecord[] pRecords = new TestRecord[0];
            public List<TestRecord> pRecordList = new List<TestRecord>();
        }

        internal static TestMessage Sample()
        {
            // lFirst lies below int.MinValue, uUInt and uULong lie above their signed maxima, and
            // pText, pList and a record name all carry the characters that the text form has to
            // escape.
            return new TestMessage
            {
                lFirst = -5000000000L, uByte = 250, cSByte = -7, sShort = -300, wUShort = 60000, nInt = -123456, uUInt = 4000000000u,
                uULong = 18000000000000000000UL, fFloat = 1.25f, dDouble = -0.1, bFlag = true, pText = "a,b{c}\\d 日本", eKind = TestKind.B,
                uArray = new uint[] { 1, 2, 3 }, pList = new List<string> { "x", "", "}," },
                pRecord = new TestRecord { uID = 9, pName = "rec", nValues = new[] { 4, -5 } },
                pRecords = new[] { new TestRecord { uID = 1 }, new TestRecord { uID = 2, pName = "{two}" } },
                pRecordList = new List<TestRecord> { new TestRecord { uID = 3, nValues = new int[0] } },
            };
        }

        /// <summary>
        /// Records are compared through their fields. pRecords is compared as the uID joined to
        /// pName, and pRecordList only by the length of its arrays.
        /// </summary>
        static void AssertSame(TestMessage a, TestMessage b)
        {
            Assert.Equal((a.lFirst, a.uByte, a.cSByte, a.sShort, a.wUShort, a.nInt, a.uUInt, a.uULong), (b.lFirst, b.uByte, b.cSByte, b.sShort, b.wUShort, b.nInt, b.uUInt, b.uULong));
            Assert.Equal((a.fFloat, a.dDouble, a.bFlag, a.pText, a.eKind), (b.fFloat, b.dDouble, b.bFlag, b.pText, b.eKind));
            Assert.Equal(a.uArray, b.uArray);
            Assert.Equal(a.pList, b.pList);
            Assert.Equal((a.pRecord.uID, a.pRecord.pName), (b.pRecord.uID, b.pRecord.pName));
            Assert.Equal(a.pRecord.nValues, b.pRecord.nValues);
            Assert.Equal(a.pRecords.Select(r => r.uID + r.pName), b.pRecords.Select(r => r.uID + r.pName));
            Assert.Equal(a.pRecordList.Select(r => r.nValues.Length), b.pRecordList.Select(r => r.nValues.Length));
        }

        [Fact]
        public void CDTimeToZeroPassesThroughTheBase()
        {
            // This message has no fields of its own, so Pack writes just the four-byte ID, and
            // Pack(false) leaves the data empty.
            M2C_CDTimeToZero msg = new M2C_CDTimeToZero();
            msg.Pack();
            Assert.Equal(BitConverter.GetBytes((uint)ProtocolID.M2C_CDTimeToZero), msg.Data);
            msg.Pack(false);
            Assert.Empty(msg.Data);

            // ID starts at 0 so that the check shows Unpack took the ID from the bytes.
            // UnpackedIndex 4 means exactly the ID was consumed.
            M2C_CDTimeToZero got = new M2C_CDTimeToZero { ID = 0 };
            got.Unpack(BitConverter.GetBytes((uint)ProtocolID.M2C_CDTimeToZero));
            Assert.Equal((ProtocolID.M2C_CDTimeToZero, 4), (got.ID, got.UnpackedIndex));
            // With no fields, the text form is just an empty pair of braces followed by a comma,
            // and parsing it succeeds.
            Assert.Equal("{},", got.ToString());
            Assert.True(got.Parse("{},"));
        }

        [Fact]
        public void PackAndUnpackRoundTripEveryKindOfField()
        {
            TestMessage msg = Sample();
            msg.Pack();
            // UnpackProtocolID reads the ID from the front of the packed bytes. The next check
            // takes 13 bytes: 4 for the ID, 8 for the long and 1 for uByte.
            Assert.Equal(ProtocolID.C2A_RequestConnect, ProtocolBase.UnpackProtocolID(msg.Data));
            // ID, then the base class's field first, little-endian.
            Assert.Equal(BitConverter.GetBytes((uint)ProtocolID.C2A_RequestConnect).Concat(BitConverter.GetBytes(-5000000000L)).Concat(new byte[] { 250 }), msg.Data.Take(13));

            TestMessage got = new TestMessage { ID = 0 };
            got.Unpack(msg.Data);
            Assert.Equal(ProtocolID.C2A_RequestConnect, got.ID);
            // UnpackedIndex equal to the full length shows that every packed byte was consumed,
            // with nothing left over or overrun.
            Assert.Equal(msg.Data.Length, got.UnpackedIndex);
            AssertSame(msg, got);
        }

        [Fact]
        public void UnpackWithoutIDReadsTheMembersOnly()
        {
            TestMessage msg = Sample();
            msg.Pack(false);
            // The ID is preset to another protocol, and DefaultUnpack with false reads no ID, so
            // the ID must stay unchanged.
            TestMessage got = new TestMessage { ID = ProtocolID.M2C_CDTimeToZero };
            got.DefaultUnpack(msg.Data, false);
            Assert.Equal(ProtocolID.M2C_CDTimeToZero, got.ID);
            Assert.Equal(msg.Data.Length, got.UnpackedIndex);
            AssertSame(msg, got);
        }

        [Fact]
        public void NullRecordAndCollectionsPackAsEmpty()
        {
            // The null string, record, array and list pack without error and come back equal to a
            // default message.
            TestMessage msg = new TestMessage { pText = null, pRecord = null, uArray = null, pList = null };
            msg.Pack();
            TestMessage got = new TestMessage();
            got.Unpack(msg.Data);
            AssertSame(new TestMessage(), got);
            Assert.Equal(msg.Data.Length, got.UnpackedIndex);
        }

        [Fact]
        public void TextFormEscapesStringsAndParsesBack()
        {
            TestMessage msg = Sample();
            // Each field is followed by a comma. Collections and records sit in braces, with a
            // trailing comma inside. Commas, braces and backslashes in strings get a backslash.
            // The enum is written as 200 and the bool as True. For example, the list "x", "", "},"
            // becomes {x,,\}\,,}.
            string text = msg.ToString();
            Assert.StartsWith("-5000000000,250,-7,-300,60000,-123456,4000000000,18000000000000000000,1.25,-0.1,True,a\\,b\\{c\\}\\\\d 日本,200,{1,2,3,},{x,,\\}\\,,},{9,rec,{4,-5,},},", text);

            TestMessage got = new TestMessage();
            Assert.True(got.Parse(text));
            AssertSame(msg, got);
            // Re-rendering the parsed message gives the identical text, so the escaping
            // round-trips.
            Assert.Equal(text, got.ToString());
        }

        /// <summary>
        /// Parse fails on a non-numeric first field, on text that stops after two fields, and on
        /// empty text.
        /// </summary>
        [Theory]
        [InlineData("x,")]
        [InlineData("1,2,")]
        [InlineData("")]
        public void ParseFailsOnBadOrShortText(string text)
        {
            Assert.False(new TestMessage().Parse(text));
        }
    }
}
