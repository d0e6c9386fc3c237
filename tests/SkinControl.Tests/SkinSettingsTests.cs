/*
 * Starts the skin settings example as a real web server once per test class and checks its page
 * over HTTP, each test using a fresh tenant or project group Guid so stored skins don't mix. Post
 * replays the rendered form, Field and PngSize read values and previews back out of the HTML, and
 * Png with Chunk builds small valid PNGs to upload.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;

namespace SkinControl.Tests
{
    /// <summary>
    /// Starts the example once with the repo's serve script, on a free loopback port.
    /// </summary>
    public sealed class ExampleServer : IDisposable
    {
        public string AppRoot { get; }
        public HttpClient Client { get; }
        private readonly Process serve;

        public ExampleServer()
        {
            // Climbs from the test output folder to the first folder holding the serve script.
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "serve")))
            {
                root = Path.GetDirectoryName(root);
            }
            AppRoot = Path.Combine(root, "src", "Aspose", "SkinControl");

            // Port 0 makes the system pick a free loopback port; the listener stops at once so the
            // serve script can bind that number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            serve = Process.Start("bash", Path.Combine(root, "serve") + " " + port);
            // Redirects are not followed, so tests see the 302 Found and its Location.
            Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri("http://127.0.0.1:" + port + "/") };

            // The first request waits while Mono compiles the page.
            DateTime deadline = DateTime.Now.AddMinutes(3);
            // Retries every half second; a failed request is swallowed only before the deadline,
            // after which the exception escapes or the assert fails.
            while (true)
            {
                try
                {
                    if (Client.GetAsync("Default.aspx").Result.IsSuccessStatusCode)
                    {
                        return;
                    }
                }
                catch (AggregateException) when (DateTime.Now < deadline)
                {
                }
                Assert.True(DateTime.Now < deadline, "the example did not start");
                Thread.Sleep(500);
            }
        }

        public void Dispose()
        {
            // Signals the bash process started above, then gives it up to ten seconds to exit.
            Process.Start("kill", serve.Id.ToString()).WaitForExit();
            serve.WaitForExit(10000);
        }
    }

    public class SkinSettingsTests : IClassFixture<ExampleServer>
    {
        /// <summary>
        /// Start of the JPEG data URI the tests count, expecting three on a page with no logos
        /// stored.
        /// </summary>
        const string Placeholder = "src=\"data:image/jpeg;base64,";
        const string MsgInvalidColor = "Please enter a valid color code";
        const string MsgInvalidImage = "Please select a valid image file";

        private readonly ExampleServer server;

        public SkinSettingsTests(ExampleServer server)
        {
            this.server = server;
        }

        [Fact]
        public async Task ShowsANewTenantsForm()
        {
            string page = await Get("tenant=" + Guid.NewGuid());

            Assert.Contains(">Logos<", page);
            Assert.Contains(">Header colors<", page);
            Assert.Contains(">Project icon colors<", page);
            Assert.Contains("title=\"" + MsgInvalidColor, page);
            Assert.Equal(3, Regex.Matches(page, Placeholder).Count);
            Assert.DoesNotContain("btnRemove", page);
            Assert.Contains("skinSettings$circleColor4", page);
            Assert.DoesNotContain("appBackgroundColor", page);
        }

        [Fact]
        public async Task SavesLogosAndColorsForATenant()
        {
            string query = "tenant=" + Guid.NewGuid();

            // Posts the form with these values and an 800 by 100 logo.png; circle colour 2 is
            // blank.
            string answer = await (await Post(query, await Get(query), new Dictionary<string, string>
            {
                ["skinSettings$headerBackgroundColor"] = "#123456",
                ["skinSettings$primaryColor"] = "#abc",
                ["skinSettings$circleColor1"] = "#111111",
                ["skinSettings$circleColor2"] = " ",
                ["skinSettings$circleColor3"] = "#333333",
                ["btnSave"] = "Save",
            }, "logo.png", Png(800, 100))).Content.ReadAsStringAsync();
            Assert.Contains("<span id=\"lblMessage\"></span>", answer);

            string page = await Get(query);
            // The 800 by 100 upload is expected back scaled near its 8 to 1 ratio: 385 by 48 and
            // 60 by 7.
            Assert.Equal((385, 48), PngSize(page, "logoPreview"));
            Assert.Equal((60, 7), PngSize(page, "mobilePreview"));
            Assert.Equal("#123456", Field(page, "headerBackgroundColor"));
            Assert.Equal("#abc", Field(page, "primaryColor"));
            Assert.Equal("#111111", Field(page, "circleColor1"));
            // The blank second circle colour is dropped and the third moves up, leaving a single
            // space in the last field.
            Assert.Equal("#333333", Field(page, "circleColor2"));
            Assert.Equal(" ", Field(page, "circleColor3"));
            Assert.Contains("skinSettings$btnRemove", page);
        }

        [Fact]
        public async Task RefusesAnInvalidColorOrImageAndStoresNeither()
        {
            string query = "tenant=" + Guid.NewGuid();
            string page = await Get(query);

            // A colour name is expected to be refused, while #123456 and #abc were accepted above.
            string answer = await (await Post(query, page, new Dictionary<string, string>
            {
                ["skinSettings$textLinkColor"] = "blue",
                ["btnSave"] = "Save",
            })).Content.ReadAsStringAsync();
            Assert.Contains("<span id=\"lblMessage\">" + MsgInvalidColor, answer);

            // Valid PNG bytes named logo.txt are still refused, so the name alone can fail an
            // upload.
            answer = await (await Post(query, page, new Dictionary<string, string> { ["btnSave"] = "Save" }, "logo.txt", Png(40, 40)))
                .Content.ReadAsStringAsync();
            Assert.Contains("<span id=\"lblMessage\">" + MsgInvalidImage, answer);

            // Neither refused post stored anything: the colour is blank and three placeholders
            // remain.
            page = await Get(query);
            Assert.Equal(" ", Field(page, "textLinkColor"));
            Assert.Equal(3, Regex.Matches(page, Placeholder).Count);
        }

        [Fact]
        public async Task RemovesATenantsLogos()
        {
            string query = "tenant=" + Guid.NewGuid();
            await Post(query, await Get(query), new Dictionary<string, string> { ["btnSave"] = "Save" }, "logo.png", Png(100, 50));

            // Posting the remove button's name instead of btnSave makes this the remove action, as
            // a click would.
            HttpResponseMessage answer = await Post(query, await Get(query), new Dictionary<string, string> { ["skinSettings$btnRemove"] = "Remove logos" });

            Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
            Assert.EndsWith(query + "&Removed=1", answer.Headers.Location.ToString());
            string page = await Get(query);
            Assert.Equal(3, Regex.Matches(page, Placeholder).Count);
            Assert.DoesNotContain("btnRemove", page);
        }

        [Fact]
        public async Task ShowsAProjectGroupsSkinAndRemovesItsLogos()
        {
            Guid projectGroupGuid = Guid.NewGuid();
            // Adds a project group by writing App_Data/projectgroups.xml directly, in the shape
            // XmlSerializer gives a List of ProjectGroup, keeping any entries already there.
            string path = Path.Combine(server.AppRoot, "App_Data", "projectgroups.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            XDocument store = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("ArrayOfProjectGroup"));
            store.Root.Add(new XElement("ProjectGroup", new XElement("Skin",
                new XElement("ProjectGroupGuid", projectGroupGuid),
                new XElement("Logo", Convert.ToBase64String(Png(100, 50))))));
            store.Save(path);
            string query = "projectgroup=" + projectGroupGuid;

            string page = await Get(query);
            Assert.Equal((100, 50), PngSize(page, "logoPreview"));
            Assert.DoesNotContain("circleColor1", page);
            // Some field on the page holds the site address with the skin-cache bypass flag.
            Assert.Contains("value=\"" + server.Client.BaseAddress + "?flag=bypassskincache\"", page);

            HttpResponseMessage answer = await Post(query, page, new Dictionary<string, string> { ["skinSettings$btnRemove"] = "Remove logos" });

            Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
            Assert.Equal(3, Regex.Matches(await Get(query), Placeholder).Count);
            // After removal the group's Logo element is expected to be gone from the file.
            XElement skin = XDocument.Load(path).Descendants("Skin").Single(s => s.Element("ProjectGroupGuid").Value == projectGroupGuid.ToString());
            Assert.Null(skin.Element("Logo"));
        }

        private Task<string> Get(string query)
        {
            return server.Client.GetStringAsync("Default.aspx?" + query);
        }

        /// <summary>
        /// Posts the form back as a browser does: its hidden and text fields, the given values, and a logo file.
        /// </summary>
        private Task<HttpResponseMessage> Post(string query, string page, Dictionary<string, string> values, string logoName = null, byte[] logo = null)
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            // Copies each hidden and text input, which carries the page's hidden state fields,
            // unless the test sets that name; values are HTML-decoded since the page escapes them
            // inside attributes.
            foreach (Match input in Regex.Matches(page, "<input type=\"(?:hidden|text)\"[^>]*>"))
            {
                string name = Regex.Match(input.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                if (!values.ContainsKey(name))
                {
                    form.Add(new StringContent(WebUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value)), name);
                }
            }
            // Then come the test's values, including the clicked button's name, which picks the
            // action.
            foreach (KeyValuePair<string, string> value in values)
            {
                form.Add(new StringContent(value.Value), value.Key);
            }
            if (logo != null)
            {
                // Sent under the upload control's name with the given file name, so tests can vary
                // the extension.
                form.Add(new ByteArrayContent(logo), "skinSettings$fileLogo", logoName);
            }
            return server.Client.PostAsync("Default.aspx?" + query, form);
        }

        private static string Field(string page, string id)
        {
            // Needs the value attribute just before name skinSettings$id, and yields "" when
            // nothing matches.
            return Regex.Match(page, "value=\"([^\"]*)\" name=\"skinSettings\\$" + id + "\"").Groups[1].Value;
        }

        private static (int, int) PngSize(string page, string id)
        {
            string data = Regex.Match(page, "id=\"skinSettings_" + id + "\" src=\"data:image/png;base64,([^\"]*)\"").Groups[1].Value;
            byte[] png = Convert.FromBase64String(data);
            // IHDR data starts after 8 signature bytes, 4 of chunk length and 4 of chunk type, so
            // width sits at offset 16 and height at 20, big-endian.
            return (BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
        }

        private static byte[] Png(int width, int height)
        {
            // Each scanline is a 0 filter byte plus width times 3 zero RGB bytes: a 100 by 50
            // image packs 50 rows of 301 bytes.
            MemoryStream pixels = new MemoryStream();
            // leaveOpen true keeps pixels open when disposing zlib flushes the compressed data
            // into it.
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                for (int row = 0; row < height; row++)
                {
                    zlib.Write(new byte[1 + width * 3]);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            // Bit depth 8 and colour type 2, truecolour RGB, match three bytes a pixel; the last
            // three header bytes stay 0.
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// Writes one chunk: data length, type and data, then a CRC over type and data.
        /// </summary>
        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            // Bitwise CRC-32 with PNG's reflected polynomial, started at all ones and inverted
            // when written.
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            byte[] number = new byte[4];
            // The length counts only the data, not the type bytes.
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }
}
