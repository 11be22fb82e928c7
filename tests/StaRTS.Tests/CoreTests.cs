/*
 * Checks low-level services after Game.Start: view timers driven by engine frames, zip
 * decompression of the first entry, localized text with arguments, the JSON serializer read back
 * by the parser, and an event observer that stops delivery. The timer tests count callbacks over
 * Game.Run spans. The zip test builds archives in memory, one of them through a stream that
 * reports it cannot seek.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using StaRTS.Main.Utils.Events;
using StaRTS.Utils.Core;
using StaRTS.Utils.IO;
using StaRTS.Utils.Json;
using StaRTS.Utils.Scheduling;
using Xunit;

namespace StaRTS.Tests
{
    public class CoreTests
    {
        [Fact]
        public void RepeatingViewTimerFiresAtItsIntervalThroughEngineFrames()
        {
            Game.Start();
            List<float> fired = new List<float>();
            Service.Get<ViewTimerManager>().CreateViewTimer(1f, true, (id, cookie) => fired.Add(UnityEngine.Time.time), null);
            // A one-second repeating timer fires at 1, 2 and 3 seconds; the extra 0.05 second
            // gives room for the third firing.
            Game.Run(3.05f);
            Assert.Equal(3, fired.Count);
            Assert.InRange(fired[1] - fired[0], 0.95f, 1.05f);
        }

        [Fact]
        public void KilledTimerStopsAndOneShotTimerFiresOnce()
        {
            Game.Start();
            ViewTimerManager timers = Service.Get<ViewTimerManager>();
            int repeating = 0;
            int once = 0;
            // At a half-second interval, 1.2 seconds give firings at 0.5 and 1.0. After the kill,
            // two more seconds add none, while the one-shot timer fires just once.
            uint id = timers.CreateViewTimer(0.5f, true, (i, c) => repeating++, null);
            timers.CreateViewTimer(0.5f, false, (i, c) => once++, null);
            Game.Run(1.2f);
            timers.KillViewTimer(id);
            Game.Run(2f);
            Assert.Equal(2, repeating);
            Assert.Equal(1, once);
            Assert.NotEqual(0u, id);
        }

        [Fact]
        public void DecompressesTheFirstEntryOfAZip()
        {
            Game.Start();
            MemoryStream zip = new MemoryStream();
            // leaveOpen is true, so the memory stream stays readable after the archive is disposed
            // and its bytes can be taken.
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                // UTF-8 without a byte order mark and a non-ASCII character check that the decoded
                // text matches byte for byte.
                using (StreamWriter writer = new StreamWriter(archive.CreateEntry("a.json").Open(), new UTF8Encoding(false)))
                {
                    writer.Write("{\"name\":\"Zürich\"}");
                }
                // The second entry must not appear in the result.
                using (StreamWriter writer = new StreamWriter(archive.CreateEntry("b.json").Open()))
                {
                    writer.Write("second");
                }
            }
            Assert.Equal("{\"name\":\"Zürich\"}", CompressionUtils.GetDecompressedString(zip.ToArray()));
            // An archive written as a stream holds no size in the entry's header.
            MemoryStream streamed = new UnseekableStream();
            using (ZipArchive archive = new ZipArchive(streamed, ZipArchiveMode.Create, true))
            {
                using (StreamWriter writer = new StreamWriter(archive.CreateEntry("a.json").Open()))
                {
                    writer.Write("{\"streamed\":true}");
                }
            }
            Assert.Equal("{\"streamed\":true}", CompressionUtils.GetDecompressedString(streamed.ToArray()));
        }

        private class UnseekableStream : MemoryStream
        {
            /// <summary>
            /// Reporting no seek while staying a MemoryStream makes ZipArchive write in its
            /// streaming form, yet ToArray still returns the bytes.
            /// </summary>
            public override bool CanSeek => false;
        }

        [Fact]
        public void LangGivesTheTextWithItsArguments()
        {
            Game.Start();
            Lang lang = Service.Get<Lang>();
            // Arguments are filled into the text; a missing key comes back as the key itself.
            Assert.Equal("Upgrade Command Center to level 4", lang.Get("BUILDING_UPGRADE", "Command Center", 4));
            Assert.Equal("NO_SUCH_KEY", lang.Get("NO_SUCH_KEY"));
            Assert.Equal("12,345", lang.ThousandsSeparated(12345));
        }

        [Fact]
        public void SerializerOutputIsReadBackByJsonParser()
        {
            // The name holds a quote and a newline to check escaping. The troops value is inserted
            // as raw JSON, so it parses back as a nested object, and integers come back as long.
            string json = Serializer.Start().AddString("name", "a \"b\"\n").AddBool("open", true).Add<int>("level", -3).Add("troops", "{\"t\":2}").End().ToString();
            Dictionary<string, object> dict = (Dictionary<string, object>)new JsonParser(json).Parse();
            Assert.Equal("a \"b\"\n", dict["name"]);
            Assert.Equal(true, dict["open"]);
            Assert.Equal(-3L, dict["level"]);
            Assert.Equal(2L, ((Dictionary<string, object>)dict["troops"])["t"]);
            // Truncated JSON parses to null rather than throwing.
            Assert.Null(new JsonParser("{\"a\":").Parse());
        }

        [Fact]
        public void EatenEventStopsAtItsObserver()
        {
            Game.Start();
            EventManager events = Service.Get<EventManager>();
            List<string> seen = new List<string>();
            // Both observers share one priority; the first one registered eats the event, so the
            // second never records it.
            events.RegisterObserver(new Observer("first", EatResponse.Eaten, seen), EventId.PlayerIdSet, EventPriority.Default);
            events.RegisterObserver(new Observer("second", EatResponse.NotEaten, seen), EventId.PlayerIdSet, EventPriority.Default);
            events.SendEvent(EventId.PlayerIdSet, "p1");
            Assert.Equal(new[] { "first:p1" }, seen);
        }

        private class Observer : IEventObserver
        {
            private readonly string name;
            private readonly EatResponse response;
            private readonly List<string> seen;

            public Observer(string name, EatResponse response, List<string> seen)
            {
                this.name = name;
                this.response = response;
                this.seen = seen;
            }

            /// <summary>
            /// Records name and cookie, then returns the fixed response that decides whether
            /// delivery stops.
            /// </summary>
            public EatResponse OnEvent(EventId id, object cookie)
            {
                this.seen.Add(this.name + ":" + cookie);
                return this.response;
            }
        }
    }
}
