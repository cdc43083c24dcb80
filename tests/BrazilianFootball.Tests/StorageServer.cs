/*
 * Runs python3's http.server on a free loopback port over stubs/storage, polls until it answers,
 * then points STORAGE_BASE_URL at it; Dispose stops the process and puts the earlier value back.
 * xUnit builds one instance for every class in the "Storage" collection. Test parallelization is
 * off because the helpers swap process-wide state: environment variables and
 * CrossConnectivity.Current. Alterado, SemServidor and Rede each return a disposable that undoes
 * its change, and LocalStorageTemp gives one test its own LOCAL_STORAGE folder.
 */
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrazilianFootball.Tests
{
    /// <summary>
    /// The storage stand-in for the whole run: python3 -m http.server over stubs/storage, with
    /// STORAGE_BASE_URL pointing at it. Test classes join it with [Collection("Storage")].
    /// </summary>
    public class StorageServer : IDisposable
    {
        private readonly Process _servidor;
        /// <summary>
        /// Read when the instance is built, before it overwrites the variable, so Dispose restores
        /// what was there: a nested server from Alterado hands the URL back to the shared one.
        /// </summary>
        private readonly string _urlAnterior = Environment.GetEnvironmentVariable("STORAGE_BASE_URL");

        public static string RaizRepositorio { get; } = BuscaRaiz();

        public string BaseUrl { get; }

        public StorageServer() : this(Path.Combine(RaizRepositorio, "stubs", "storage"))
        {
        }

        /// <summary>
        /// A server over pasta; STORAGE_BASE_URL points at it until it is disposed.
        /// </summary>
        private StorageServer(string pasta)
        {
            // The port is probed and released before python3 binds it, so another process could
            // take it in between.
            int porta = PortaLivre();
            BaseUrl = "http://127.0.0.1:" + porta;
            var info = new ProcessStartInfo("python3")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // ArgumentList passes each word as its own argument, so a folder path with spaces
            // needs no quoting.
            foreach (var arg in new[] { "-m", "http.server", porta.ToString(), "--bind", "127.0.0.1", "--directory", pasta })
            {
                info.ArgumentList.Add(arg);
            }
            _servidor = Process.Start(info);
            // The server logs every request; reading its output keeps the pipe from filling.
            _servidor.OutputDataReceived += (s, e) => { };
            _servidor.ErrorDataReceived += (s, e) => { };
            _servidor.BeginOutputReadLine();
            _servidor.BeginErrorReadLine();
            using (var httpClient = new HttpClient())
            {
                // Up to 100 tries, 100 ms apart, so about 10 s; success means _config.json was
                // served. If every try fails, the loop ends without an error and the variable is
                // set anyway.
                for (int i = 0; i < 100; i++)
                {
                    try
                    {
                        httpClient.GetStringAsync(BaseUrl + "/json/seriea/_config.json").Wait();
                        break;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
            Environment.SetEnvironmentVariable("STORAGE_BASE_URL", BaseUrl);
        }

        public void Dispose()
        {
            // true also kills child processes of python3.
            _servidor.Kill(true);
            _servidor.WaitForExit();
            _servidor.Dispose();
            // When the variable was unset before, _urlAnterior is null and setting null removes
            // it.
            Environment.SetEnvironmentVariable("STORAGE_BASE_URL", _urlAnterior);
        }

        /// <summary>
        /// Until disposed, the storage stand-in serves a copy of stubs/storage in which the file
        /// arquivo (a path under it) holds what altera makes of its text.
        /// </summary>
        public static IDisposable Alterado(string arquivo, Func<string, string> altera)
        {
            string origem = Path.Combine(RaizRepositorio, "stubs", "storage");
            // The "N" format gives 32 hex digits without dashes, so each call gets its own folder
            // name.
            string pasta = Path.Combine(Path.GetTempPath(), "bf-storage-" + Guid.NewGuid().ToString("N"));
            foreach (string original in Directory.GetFiles(origem, "*", SearchOption.AllDirectories))
            {
                // The relative path keeps the same subfolder layout in the copy, so request URLs
                // are unchanged.
                string copia = Path.Combine(pasta, Path.GetRelativePath(origem, original));
                Directory.CreateDirectory(Path.GetDirectoryName(copia));
                File.Copy(original, copia);
            }
            string alvo = Path.Combine(pasta, arquivo);
            // altera receives the whole file text; arquivo must already exist in stubs/storage or
            // ReadAllText throws.
            File.WriteAllText(alvo, altera(File.ReadAllText(alvo)));
            // The new server takes its own port and overrides STORAGE_BASE_URL while it lives.
            var servidor = new StorageServer(pasta);
            return new Desfaz(() =>
            {
                // The server is stopped first so nothing is serving the folder when it is deleted.
                servidor.Dispose();
                Directory.Delete(pasta, true);
            });
        }

        /// <summary>
        /// Until disposed, STORAGE_BASE_URL names a port where nothing answers.
        /// </summary>
        public static IDisposable SemServidor()
        {
            string anterior = Environment.GetEnvironmentVariable("STORAGE_BASE_URL");
            // Nothing listens on the freshly released port, so requests get a refused connection.
            Environment.SetEnvironmentVariable("STORAGE_BASE_URL", "http://127.0.0.1:" + PortaLivre());
            return new Desfaz(() => Environment.SetEnvironmentVariable("STORAGE_BASE_URL", anterior));
        }

        /// <summary>
        /// Until disposed, CrossConnectivity reports the phone online or offline as given.
        /// </summary>
        public static IDisposable Rede(bool conectado)
        {
            IConnectivity anterior = CrossConnectivity.Current;
            CrossConnectivity.Current = new Conectividade { IsConnected = conectado };
            // Restores the connectivity saved on the line above, which may be the machine one or
            // another test double.
            return new Desfaz(() => CrossConnectivity.Current = anterior);
        }

        private static int PortaLivre()
        {
            // Port 0 lets the operating system pick any unused port, read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int porta = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return porta;
        }

        private static string BuscaRaiz()
        {
            var pasta = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test binaries' folder until one holds the solution file; that
            // folder is the repository root.
            while (!File.Exists(Path.Combine(pasta.FullName, "BrazilianFootball.sln")))
            {
                pasta = pasta.Parent;
            }
            return pasta.FullName;
        }

        private class Conectividade : IConnectivity
        {
            public bool IsConnected { get; set; }
        }

        private class Desfaz : IDisposable
        {
            private readonly Action _acao;

            public Desfaz(Action acao)
            {
                _acao = acao;
            }

            public void Dispose()
            {
                _acao();
            }
        }
    }

    /// <summary>
    /// xUnit creates the StorageServer once before the first test of the collection and disposes it
    /// after the last.
    /// </summary>
    [CollectionDefinition("Storage")]
    public class StorageCollection : ICollectionFixture<StorageServer>
    {
    }

    /// <summary>
    /// A fresh empty LOCAL_STORAGE folder for one test, deleted when disposed.
    /// </summary>
    public class LocalStorageTemp : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bf-tests-" + Guid.NewGuid().ToString("N"));

        public LocalStorageTemp()
        {
            Directory.CreateDirectory(Path);
            // Process-wide, which is why tests must not run in parallel; Dispose clears it to null
            // rather than restoring an earlier value.
            Environment.SetEnvironmentVariable("LOCAL_STORAGE", Path);
        }

        public bool Existe(string arquivo)
        {
            return File.Exists(System.IO.Path.Combine(Path, arquivo));
        }

        public void Escreve(string arquivo, string conteudo)
        {
            File.WriteAllText(System.IO.Path.Combine(Path, arquivo), conteudo);
        }

        /// <summary>
        /// A settings.json as the first-run dialog writes it, with the given championship.
        /// </summary>
        public void EscreveSettings(string campeonato)
        {
            // campeonato is inserted as is, so it must not contain quotes or backslashes or the
            // JSON breaks.
            Escreve("settings.json", "{\"campeonato\":\"" + campeonato + "\",\"timeFavorito\":\"Goiás\",\"escudoTime\":\"goias\",\"alertaGol\":true,\"alertaGeralMeuTime\":false,\"alertaGeral\":true}");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("LOCAL_STORAGE", null);
            // true deletes everything the test wrote inside the folder as well.
            Directory.Delete(Path, true);
        }
    }
}
