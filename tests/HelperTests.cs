/*
 * Exercises helper services through the App test harness and the Simulation globals: analytics
 * events, the log queue, the network texture manager, time and big-endian byte converters, scene
 * mapping and network utilities. Most tests build an App, drive it with scripted commands through
 * Do, then search its captured Output line by line with Lines. The texture test also drives a
 * NetworkTextureManagerImpl directly, calling its Update between simulated frames. It points
 * Simulation.WwwProxy at a local listener for a while, so the proxy must be restored before the
 * later requests are made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using JceNetworkStack;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HelperTests
    {
        /// <summary>
        /// Splits the captured output on newlines and keeps every line that matches the regular
        /// expression, in output order; the pattern is not anchored unless it begins with ^, so
        /// "t3|second" matches anywhere in a line.
        /// </summary>
        private static string[] Lines(App app, string pattern)
        {
            return app.Output.Split('\n').Where(l => Regex.IsMatch(l, pattern)).ToArray();
        }

        [Fact]
        public void AnalyticsEventsCarryTheDefaultParameters()
        {
            // Every default parameter carries the value 1 except app_ver; both events must end
            // with exactly this string, so adding or reordering a default parameter changes both
            // assertions.
            string defaults = "qq=1 wx_openid=1 app_ver=1.0.8.1 os_ver=1 call_type=1 ref_page=1 channel_id=1 is_auto=1 cur_page=1 omgid=1 omgbizid=1";
            using (App app = App.AtHall())
            {
                // Gazing at the first tile, then at its play button, and waiting six seconds
                // reaches the theater; each event kind must then appear exactly once, so a
                // repeated launch or enter event fails the test.
                app.Do("look Tile0\nlook Tile0Play\nwait 6");
                Assert.Equal(new[] { "MTA LaunchApp " + defaults }, Lines(app, "^MTA LaunchApp"));
                Assert.Equal(new[] { "MTA EnterTheater video_id=v1 " + defaults }, Lines(app, "^MTA EnterTheater"));
            }
        }

        [Fact]
        public void LogQueueReachesThePhoneLogInOrderFromAnyThread()
        {
            using (App app = new App())
            {
                Utils.LogUtil.i("t3", "first");
                // Four tasks each log 50 debug lines at the same time, and WaitAll holds until all
                // 200 are queued, so the expected order is the first line, then 200 interleaved
                // debug lines, then the last three.
                Task.WaitAll(Enumerable.Range(0, 4).Select(n => Task.Run(() =>
                {
                    for (int i = 0; i < 50; i++)
                    {
                        Utils.LogUtil.d("t3-" + n, i.ToString());
                    }
                })).ToArray());
                Utils.LogUtil.w("second");
                Utils.LogUtil.e("t3", "third");
                Utils.LogUtil.v("t3", "fourth");
                // Nothing reaches Output before the app runs a frame, which shows that the log
                // calls only enqueue; the short wait below lets the queue drain into the phone
                // log.
                Assert.Empty(Lines(app, "t3|second"));
                app.Do("wait 0.02");
                // Each phone log line is a level letter, a slash, the tag and a colon; w with only
                // a message is expected under the LogUtil-Unity tag.
                string[] mine = Lines(app, "^./(t3|LogUtil-Unity: second)");
                Assert.Equal("I/t3: first", mine[0]);
                // Skip(201) passes over the first line and the 200 debug lines.
                Assert.Equal(new[] { "W/LogUtil-Unity: second", "E/t3: third", "V/t3: fourth" }, mine.Skip(201));
                for (int n = 0; n < 4; n++)
                {
                    // Across threads only each task's own order is kept, so the debug lines are
                    // checked per tag rather than as one sequence.
                    Assert.Equal(Enumerable.Range(0, 50).Select(i => "D/t3-" + n + ": " + i), mine.Where(l => l.StartsWith("D/t3-" + n + ":")));
                }
            }
        }

        /// <summary>
        /// Steps the session one frame and then gives the manager one Update, frames times; here
        /// the manager is not a scene component, so its Update runs only when called this way.
        /// </summary>
        private static void Run(App app, NetworkTextureManagerImpl manager, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                app.Session.Frame();
                manager.Update();
            }
        }

        [Fact]
        public void TextureDownloadsAreCachedMergedThrottledAndCancelled()
        {
            using (App app = new App("DebugScreen"))
            {
                string img = "http://img1.example/";
                // a.gif holds App.Png data and e.png is empty, and both are expected to fail
                // below; none.png has no file at all.
                app.Write("img1.example/a.gif", App.Png);
                app.Write("img1.example/e.png", new byte[0]);
                NetworkTextureManagerImpl m = new NetworkTextureManagerImpl();
                List<string> got = new List<string>();
                // Substring(20) drops the fixed URL prefix so that only the file name is recorded;
                // callback a also notes null headers, which only a cached answer gives.
                NetworkTextureManager.DownloadTextureCallback a = (u, ok, t, h) => got.Add("a " + u.Substring(20) + " " + ok + (h == null ? " null" : ""));
                NetworkTextureManager.DownloadTextureCallback b = (u, ok, t, h) => got.Add("b " + u.Substring(20) + " " + ok);

                // Two requests in flight (held by a proxy that never answers); the third waits.
                TcpListener hold = new TcpListener(IPAddress.Loopback, 0);
                hold.Start();
                string proxy = Simulation.WwwProxy;
                Simulation.WwwProxy = "http://127.0.0.1:" + ((IPEndPoint)hold.LocalEndpoint).Port;
                foreach (string p in new[] { "p1.png", "p2.png", "p3.png" })
                {
                    m.DownloadTexture(img + p, a);
                    m.Update();
                }
                List<TcpClient> held = new List<TcpClient>();
                // Accepts connections until two have arrived, but waits at least 200 ms so that a
                // third one would be seen, and gives up after five seconds.
                for (int wait = 0; wait < 5000 && (held.Count < 2 || wait < 200); wait += 10)
                {
                    Thread.Sleep(10);
                    while (hold.Pending())
                    {
                        held.Add(hold.AcceptTcpClient());
                    }
                }
                // Exactly two held connections shows that at most two downloads run at once while
                // the third stays queued.
                Assert.Equal(2, held.Count);
                Simulation.WwwProxy = proxy;
                // Closing the held connections fails the first two downloads; the proxy is already
                // restored, so the queued third goes out directly and succeeds within three
                // frames.
                held.ForEach(c => c.Close());
                hold.Stop();
                Run(app, m, 3);
                Assert.Equal(new[] { "a p1.png False", "a p2.png False", "a p3.png True" }, got);

                // One request per URL with its callbacks merged; a cancelled callback is not called; failures.
                got.Clear();
                // Three calls for one URL give one request; the repeated callback a is expected
                // only once, and b runs after it.
                m.DownloadTexture(img + "p1.png", a);
                m.DownloadTexture(img + "p1.png", b);
                m.DownloadTexture(img + "p1.png", a);
                m.DownloadTexture(img + "p2.png", a);
                // Cancelling returns true while the callback is still waiting; with no callback
                // left, p2 adds nothing to got.
                Assert.True(m.CancelDownTexture(img + "p2.png", a));
                foreach (string p in new[] { "none.png", "a.gif", "e.png" })
                {
                    m.DownloadTexture(img + p, a);
                }
                // An empty URL is refused at once with false and starts no request.
                Assert.False(m.DownloadTexture("", a));
                Run(app, m, 7);
                Assert.Equal(new[] { "a p1.png True", "b p1.png True", "a none.png False", "a a.gif False", "a e.png False" }, got);

                // The cache answers at once with null headers; Clear empties it.
                got.Clear();
                // p1 is now cached, so callback a runs synchronously inside DownloadTexture with
                // null headers; p2's callback was already removed, so cancelling it again returns
                // false.
                m.DownloadTexture(img + "p1.png", a);
                Assert.False(m.CancelDownTexture(img + "p2.png", a));
                Assert.True(m.Clear());
                // After Clear the cache no longer answers, so b waits for a fresh request and
                // appears only once frames run.
                m.DownloadTexture(img + "p1.png", b);
                Assert.Equal(new[] { "a p1.png True null" }, got);
                Run(app, m, 2);
                Assert.Equal(new[] { "a p1.png True null", "b p1.png True" }, got);
                // The sleep lets the last request's log line arrive; the sorted list has one line
                // per request that reached the server, with p1 twice, before and after Clear.
                Thread.Sleep(50);
                Assert.Equal("a.gif e.png none.png p1.png p1.png p2.png p3.png",
                    string.Join(" ", Lines(app, "^GET http://img1.example/").Select(l => l.Split(' ')[1].Substring(20)).OrderBy(u => u)));
            }
        }

        [Fact]
        public void TimeSceneAndByteHelpers()
        {
            // UnixTimeToDateTime is expected to give local time at UTC+8, so epoch zero maps to
            // 08:00, and DateTimeToUnixTime undoes it exactly.
            DateTime eight = new DateTime(1970, 1, 1, 8, 0, 0);
            Assert.Equal(eight, UnixTime.UnixTimeToDateTime(0));
            Assert.Equal(eight.AddSeconds(1700000000), UnixTime.UnixTimeToDateTime(1700000000));
            Assert.Equal(1700000000, UnixTime.DateTimeToUnixTime(eight.AddSeconds(1700000000)));
            // 3725 s is 1 h 2 min 5 s, so the default form gives 01:02:05, Minute gives 02:05 and
            // Second gives 05; 90000 s is 25 h, and Hour gives 01:00:00, so hours wrap at 24.
            Assert.Equal("01:02:05|01:00:00|02:05|05", string.Join("|", UnixTime.ConvertoStringTime(3725),
                UnixTime.ConvertoStringTime(90000, TimeType.Hour), UnixTime.ConvertoStringTime(3725, TimeType.Minute),
                UnixTime.ConvertoStringTime(3725, TimeType.Second)));

            SceneParameter sp = new SceneParameter();
            // Scene types 0 to 7 map to their own players, while 8 and -1, outside that range,
            // fall back to 2DPlayer.
            Assert.Equal("2DPlayer 3DLRPlayer 3DUDPlayer Half3DLRVRPlayer Half3DUDVRPlayer VRPlayer 3DLRVRPlayer 3DUDVRPlayer 2DPlayer 2DPlayer",
                string.Join(" ", new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, -1 }.Select(sp.getScene)));
            // getPlayerType maps 1 to 1 and the other values tried, 0 and 3, to 2.
            Assert.Equal(new[] { 1, 2, 2 }, new[] { 1, 0, 3 }.Select(sp.getPlayerType));

            MemoryStream stream = new MemoryStream();
            BigEndingByteBufferWriter writer = new BigEndingByteBufferWriter(stream);
            writer.WriteLong(258);
            writer.WriteInt(-2);
            writer.WriteShort(-32768);
            writer.WriteLong(long.MinValue + 1);
            // Values are written big-endian: 258 as a long ends in 01-02, -2 as an int is
            // FF-FF-FF-FE, -32768 as a short is 80-00, and long.MinValue+1 is 80, six zero bytes,
            // then 01.
            Assert.Equal("00-00-00-00-00-00-01-02-FF-FF-FF-FE-80-00-80-00-00-00-00-00-00-01", BitConverter.ToString(stream.ToArray()));
            // Reading the same bytes back in the same order must return each value, negatives
            // included.
            BigEndingByteBufferReader reader = new BigEndingByteBufferReader(new MemoryStream(stream.ToArray()));
            Assert.Equal(258, reader.ReadLong());
            Assert.Equal(-2, reader.ReadInt());
            Assert.Equal(-32768, reader.ReadShort());
            Assert.Equal(long.MinValue + 1, reader.ReadLong());
        }

        [Fact]
        public void NetworkHelpers()
        {
            using (App app = new App())
            {
                Assert.True(Utils.NetworkUtil.isNetworkActive());
                app.Do("wait 0.02");
                // isNetworkActive returns true and logs one error line; the wait lets the log
                // queue reach Output.
                Assert.Single(Lines(app, "^E/NetworkUtil: isNetworkActive need impl\\.\\.\\.\\.\\.$"));
            }
            // Internet.isConnected is expected to match whether the player's address differs from
            // loopback.
            Assert.Equal(Network.player.ipAddress != "127.0.0.1", Internet.isConnected());
            Assert.Equal(new string('0', 32), GUIDManager.getInstance().getGUID());
            ServerInfo server = ServerSwitchManager.getInstance().getServerInfo();
            Assert.Equal("203.0.113.21:8080", server.host + ":" + server.port);
        }
    }
}
