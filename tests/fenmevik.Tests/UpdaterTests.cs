/*
 * Checks the update offer against a local stub server. The fixture installs version 1.3.01 and
 * points TestEnvironment.txt at a free loopback port. It then starts
 * stubs/update-server/server.py, which serves the drive's www folder. Each case rewrites the
 * served UpdateInfo.txt and builds an updater, which reads the newer version from that file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace fenmevik.Tests
{
    // 作業フォルダ (setup/install.sh) + TestEnvironment.txt が指す stubs/update-server (loopback, HTTPS)
    public class UpdateServerFixture : IDisposable
    {
        public readonly string Drive = TestDrive.Make();
        public string Served { get { return Path.Combine(Drive, "www", "update", "fenmevik", "UpdateInfo.txt"); } }
        readonly Process server;

        public UpdateServerFixture()
        {
            string app = Path.Combine(Drive, "INS", "fenmevik");
            File.WriteAllText(Path.Combine(app, "Updater", "UpdateInfo.txt"), "1.3.01\n2024/05/01\n12:00:00\n");
            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // Python server can bind to that port.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            File.WriteAllText(Path.Combine(app, "TestEnvironment.txt"), "localhost:" + port + "\n/update/fenmevik\n");
            Directory.CreateDirectory(Path.GetDirectoryName(Served));
            server = Process.Start(new ProcessStartInfo("python3", "stubs/update-server/server.py " + port + " " + Path.Combine(Drive, "www"))
                { WorkingDirectory = TestDrive.Root(), UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the server prints its first line, so the tests wait until it reports
            // serving; a null line means the server exited.
            Assert.StartsWith("serving", server.StandardOutput.ReadLine() ?? "server did not start");
        }

        public void Dispose()
        {
            server.Kill();
            TestDrive.Remove(Drive);
        }
    }

    /// <summary>
    /// Shares its collection with StartTests so that no other test resets FENMEVIK_DRIVE while
    /// these run.
    /// </summary>
    [Collection("FENMEVIK_DRIVE")]
    public class UpdaterTests : IClassFixture<UpdateServerFixture>
    {
        readonly UpdateServerFixture f;
        public UpdaterTests(UpdateServerFixture f) { this.f = f; }

        // インストール済み 1.3.01 に対するサーバーの版: 新しいときだけアップデートを勧める
        [Theory]
        [InlineData("2.0.00", true)]
        [InlineData("1.4.00", true)]
        [InlineData("1.3.02", true)]
        [InlineData("1.3.01", false)]
        [InlineData("1.2.99", false)]
        [InlineData("0.9.99", false)]
        public void OffersUpdateOnlyWhenServerVersionIsNewer(string served, bool offered)
        {
            // Only the version line changes between cases, because the fixture and its server are
            // shared by all six.
            File.WriteAllText(f.Served, served + "\n2024/06/01\n09:30:00\n");
            updater u = new updater();
            Assert.Equal(served, u.version_newer);
            Assert.Equal(offered, u.has_newerversion);
        }
    }
}
