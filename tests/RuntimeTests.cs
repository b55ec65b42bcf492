/*
 * Tests for Module1's runtime wrappers. They cover byte I/O on C runtime FILE handles, time
 * normalisation and differences, critical sections and a locker that holds one, file copy, DosPath
 * setup and the output stream's fixed flag. The FILE handles come from msvcrt's fopen and fclose,
 * declared here.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;
using static CSCombi20.Tests.Native;

namespace CSCombi20.Tests
{
    public unsafe class RuntimeTests
    {
        [DllImport("msvcrt.dll")]
        private static extern _iobuf* fopen(sbyte* fileName, sbyte* mode);

        [DllImport("msvcrt.dll")]
        private static extern int fclose(_iobuf* file);

        [Fact]
        public void WritesReadsAndUngetsFileBytes()
        {
            // GetTempFileName creates an empty file, which fopen in wb mode then writes over.
            sbyte* path = C(Path.GetTempFileName());
            sbyte read = 0;

            _iobuf* file = fopen(path, C("wb"));
            Assert.True(Module1.WriteChar(65, file));
            // -1 is written as a plain byte, and reading it back returns true, so it isn't taken
            // for end of file.
            Assert.True(Module1.WriteChar(-1, file));
            fclose(file);
            file = fopen(path, C("rb"));
            Assert.True(Module1.ReadChar(&read, file));
            Assert.Equal(65, read);
            Assert.True(Module1.ReadChar(&read, file));
            Assert.Equal(-1, read);
            // After the unget the same byte is read again. The read after that hits end of file
            // and returns false, with read holding -1.
            Assert.True(Module1.UngetChar(&read, file));
            read = 0;
            Assert.True(Module1.ReadChar(&read, file));
            Assert.Equal(-1, read);
            Assert.False(Module1.ReadChar(&read, file));
            Assert.Equal(-1, read);
            fclose(file);
        }

        [Fact]
        public void NormalisesTimeAndTakesDifferences()
        {
            tm time = default(tm);
            // tm_year counts from 1900 and tm_mon from 0, so day 32 of month 0 is out of range.
            // MakeTime should normalise it to day 1 of month 1, day 31 of the year counted from 0.
            // tm_isdst -1 leaves summer time for the C library to decide.
            time.tm_year = 126;
            time.tm_mon = 0;
            time.tm_mday = 32;
            time.tm_hour = 12;
            time.tm_isdst = -1;

            long february = Module1.MakeTime(&time);
            Assert.Equal(1, time.tm_mon);
            Assert.Equal(1, time.tm_mday);
            Assert.Equal(31, time.tm_yday);
            // One day later differs by exactly 86400 seconds, and swapping the arguments gives
            // -86400.
            time.tm_mday = 2;
            Assert.Equal(86400d, Module1.DiffTime(Module1.MakeTime(&time), february));
            Assert.Equal(-86400d, Module1.DiffTime(february, Module1.MakeTime(&time)));
        }

        [Fact]
        public void SectionMakesAnotherThreadWait()
        {
            // The section sits on the unmanaged heap, so its address stays fixed while the other
            // thread uses it.
            cs.CriticalSection* section = (cs.CriticalSection*)Marshal.AllocHGlobal(sizeof(cs.CriticalSection));
            cs.CriticalSectionLocker locker;
            bool entered = false;

            Module1.InitCriticalSection(section);
            // The locker should enter the section and hold it until ReleaseCriticalSectionLocker,
            // so the Enter and Leave that follow are a nested entry by the same thread.
            Module1.InitCriticalSectionLocker(&locker, section);
            Module1.Enter(section);
            Module1.Leave(section);
            Thread other = new Thread(() => { Module1.Enter(section); entered = true; Module1.Leave(section); });
            other.Start();
            // While the locker holds the section, the other thread waits and Join gives up after
            // 200 ms.
            Assert.False(other.Join(200));
            Assert.False(entered);
            Module1.ReleaseCriticalSectionLocker(&locker);
            // Releasing the locker lets the thread enter, set the flag and end.
            Assert.True(other.Join(5000));
            Assert.True(entered);
            Module1.DestroyCriticalSection(section);
        }

        [Fact]
        public void CopiesAFileUnlessTheTargetExists()
        {
            string source = Path.GetTempFileName();
            string target = source + ".copy";
            File.WriteAllText(source, "bytes");

            // With the last argument 1, an existing target makes the copy fail with 0. A missing
            // source also gives 0, even with overwrite allowed.
            Assert.NotEqual(0, Module1.CopyFile(C(source), C(target), 1));
            Assert.Equal("bytes", File.ReadAllText(target));
            Assert.Equal(0, Module1.CopyFile(C(source), C(target), 1));
            Assert.Equal(0, Module1.CopyFile(C(source + ".missing"), C(target), 0));
            File.Delete(target);
        }

        [Fact]
        public void NewDosPathHoldsNoParts()
        {
            DosPath path;
            path.dir = C("stale");
            path.ext = C("stale");

            // InitDosPath should clear the stale part pointers and set defaultToTempDir to 1 for
            // this behaviour.
            Module1.InitDosPath(&path, DosPath.DefaultBehaviorType.fDefaultToTempDir);
            Assert.Equal(1, path.defaultToTempDir);
            Assert.True(path.drive == null && path.dir == null && path.fname == null && path.ext == null);
        }

        [Fact]
        public void StreamSwitchesToFixed()
        {
            std.gp stream;

            Module1.InitOutputStream(&stream);
            // Fixed should clear the bit set here and leave the flags at 0x2201.
            stream._Ios._Fmtfl |= 0x1000;
            Module1.Fixed(&stream._Ios);
            Assert.Equal(0x2201, stream._Ios._Fmtfl);
        }
    }
}
