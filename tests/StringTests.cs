/*
 * Tests for Module1's narrow and wide string routines. They cover assign, append, insert, replace,
 * compare and find on text that grows past the inline buffer, edits whose source lies inside the
 * string being changed, a zeroed string read as empty, and a count too large to allocate.
 */
using System;
using Xunit;
using static CSCombi20.Tests.Native;

namespace CSCombi20.Tests
{
    public unsafe class StringTests
    {
        [Fact]
        public void EditsTextPastTheInlineBufferAndReadsItBack()
        {
            std.cw s = default(std.cw);
            std.cw same = Text("hello, a longer world!");

            Module1.AssignCString(&s, C("hello"));
            Module1.AppendCString(&s, C(" world"));
            Module1.AddAssignCString(&s, C("!"));
            Module1.InsertCString(&s, 5, C(", a longer"));
            Module1.AppendChar(&s, (sbyte)'?');
            // The string is 23 characters here, and position 22 is the '?' just appended, so
            // replacing that one character with empty text deletes it.
            Module1.Replace(&s, 22, 1, C(""));
            Assert.Equal("hello, a longer world!", Module1.GetString(&s));
            Assert.True(s._Myres >= 22);
            Assert.True(Module1.Equal(&s, &same));
            Assert.True(Module1.Equal(&s, C("hello, a longer world!")));
            Assert.True(Module1.NotEqual(&s, &same) == false);
            sbyte w = (sbyte)'w';
            // FindChar returns a pointer, and subtracting the data start gives index 16, the 'w'
            // of world.
            Assert.Equal(16, (int)(Module1.FindChar(Module1.StringData(&s), s._Mysize, &w) - Module1.StringData(&s)));
            // The first 8 characters, "hello, a", sort before "hello, b", so the result is
            // negative.
            Assert.True(Module1.CompareChars(Module1.StringData(&s), C("hello, b"), 8) < 0);

            Module1.AssignOperatorCString(&s, C("short"));
            Assert.Equal("short", Module1.GetString(&s));
            Assert.False(Module1.Equal(&s, &same));
            Module1.DestroyString(&s);
            Assert.Equal("", Module1.GetString(&s));
        }

        [Fact]
        public void TakesTextFromItself()
        {
            std.cw s = Text("abcdef");

            // The source is the string's own tail "def", which must be read before the shift to
            // give "defabcdef". The append below then doubles the string from its own data.
            Module1.InsertCString(&s, 0, Module1.StringData(&s) + 3);
            Assert.Equal("defabcdef", Module1.GetString(&s));
            Module1.AppendCString(&s, Module1.StringData(&s));
            Assert.Equal("defabcdefdefabcdef", Module1.GetString(&s));
        }

        [Fact]
        public void ZeroedStringIsEmpty()
        {
            std.cw s = default(std.cw);

            Assert.Equal("", Module1.GetString(&s));
            Assert.True(Module1.Equal(&s, C("")));
            Module1.AppendChar(&s, (sbyte)'x');
            Assert.Equal("x", Module1.GetString(&s));
        }

        [Fact]
        public void AppendsWideText()
        {
            std.fs s = default(std.fs);

            fixed (char* text = "wide text\0")
            {
                Module1.AppendWideCString(&s, text);
            }
            Module1.AddAssignWideChar(&s, '\u00e9');
            // The wide string is appended to itself, so the source is its own buffer; the result
            // stays null-terminated at _Mysize.
            Module1.AppendWideCString(&s, s._Bx._Ptr);
            Assert.Equal("wide text\u00e9wide text\u00e9", new string(s._Bx._Ptr, 0, (int)s._Mysize));
            Assert.Equal(0, s._Bx._Ptr[s._Mysize]);
        }

        [Fact]
        public void CountPastTheLimitThrows()
        {
            // A count above half of ulong.MaxValue should throw OverflowException, here with a
            // null allocator pointer.
            Assert.Throws<OverflowException>(() => { Module1.Allocate((std.hw*)null, ulong.MaxValue / 2 + 1); });
        }
    }
}
