/*
 * Lets the program run with its dependencies stored as manifest resources inside its own assembly
 * instead of as files beside it. Attach runs once. It writes the native libraries for the current
 * bitness into a per-hash folder under the temp path, loads them, and then hooks
 * AppDomain.AssemblyResolve. Each later resolve request tries assemblies already loaded, then
 * files in that temp folder, then embedded resources, which are inflated with Deflate when their
 * name ends in .compressed. The static tables filled by the type initializer map lower-case names
 * to resource names and resource names to expected SHA-1 checksums, and names that could not be
 * resolved are remembered in a locked cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace Costura
{
    static class AssemblyLoader
    {
        /// <summary>
        /// Holds the full names from ResolveEventArgs that every lookup failed for, so a later
        /// request with exactly the same string returns null at once. Guarded by nullCacheLock
        /// because AssemblyResolve can be raised on several threads.
        /// </summary>
        static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        static readonly object nullCacheLock = new object();
        /// <summary>
        /// Set by Attach to %TEMP%\Costura\&lt;hash&gt; before the resolve handler is hooked;
        /// ReadFromDiskCache probes under this folder.
        /// </summary>
        static string tempBasePath;
        /// <summary>
        /// Keys are lower-case simple names, optionally prefixed by a culture name and a dot, and
        /// values are manifest resource names. symbolNames uses the same keys for symbol resources,
        /// but the initializer adds nothing to it, so assemblies are loaded without symbols.
        /// </summary>
        static Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        static Dictionary<string, string> symbolNames = new Dictionary<string, string>();
        /// <summary>
        /// Resource names of the libraries to extract for each bitness; Attach picks one list by
        /// IntPtr.Size.
        /// </summary>
        static List<string> preload32List = new List<string>();
        static List<string> preload64List = new List<string>();
        /// <summary>
        /// Maps each preload resource name to the uppercase SHA-1 hex digest expected for its
        /// extracted file. Every preload entry needs a key here, or the indexer in
        /// InternalPreloadUnmanagedLibraries throws KeyNotFoundException.
        /// </summary>
        static Dictionary<string, string> checksums = new Dictionary<string, string>();

        static AssemblyLoader()
        {
            checksums.Add("costura32.dotras.dll", "8419281833D1A9E32DF5915A6794350320777A43");
            checksums.Add("costura64.dotras.dll", "8419281833D1A9E32DF5915A6794350320777A43");
            assemblyNames.Add("dotras", "costura.dotras.dll.compressed");
            assemblyNames.Add("newtonsoft.json", "costura.newtonsoft.json.dll.compressed");
            preload32List.Add("costura32.dotras.dll");
            preload64List.Add("costura64.dotras.dll");
        }
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool SetDllDirectory(string lpPathName);

        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// Is 0 until the first Attach call; Interlocked.Exchange sets it to 1 atomically, so only
        /// one caller ever gets past the check.
        /// </summary>
        static int isAttached;

        static string CultureToString(CultureInfo culture)
        {
            // A null culture maps to the empty string, so a neutral culture (empty Name) and a
            // missing culture compare as equal in ReadExistingAssembly.
            if (culture == null) return "";
            return culture.Name;
        }

        /// <summary>
        /// Returns an already loaded assembly whose simple name and culture match
        /// case-insensitively. Version and public key token are not compared, so any loaded version
        /// satisfies the request.
        /// </summary>
        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                if (string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) && string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return null;
        }

        static Assembly ReadFromDiskCache(string tempBasePath, AssemblyName requestedAssemblyName)
        {
            // Builds the same key as ReadFromEmbeddedResources: the name is lower-cased and any
            // culture name is prepended, so DotRas with culture fr becomes fr.dotras.
            var resourceName = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                resourceName = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, resourceName);
            }

            var subPath = IntPtr.Size == 8 ? "64" : "32";

            // Probes four paths in order: <base>\key.dll, <base>\key.exe, then the same two under
            // the 32 or 64 subfolder, which is where the preload step writes its files.
            var assemblyPath = Path.Combine(tempBasePath, resourceName + ".dll");
            if (File.Exists(assemblyPath)) return Assembly.LoadFile(assemblyPath);

            assemblyPath = Path.ChangeExtension(assemblyPath, "exe");
            if (File.Exists(assemblyPath)) return Assembly.LoadFile(assemblyPath);

            assemblyPath = Path.Combine(Path.Combine(tempBasePath, subPath), resourceName + ".dll");
            if (File.Exists(assemblyPath)) return Assembly.LoadFile(assemblyPath);

            assemblyPath = Path.ChangeExtension(assemblyPath, "exe");
            if (File.Exists(assemblyPath)) return Assembly.LoadFile(assemblyPath);

            return null;
        }

        static void CopyTo(Stream source, Stream destination)
        {
            // Copies in 81920-byte chunks until Read returns 0; the destination is left positioned
            // at its end.
            var buffer = new byte[81920];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        static Stream LoadStream(string fullname)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            // A compressed resource is fully inflated into a MemoryStream rewound to 0, so the
            // caller gets a stream with a known Length after the resource and Deflate streams are
            // disposed. Any other name returns the raw manifest stream, which is null when no
            // resource has that name.
            if (fullname.EndsWith(".compressed"))
            {
                using (var stream = executingAssembly.GetManifestResourceStream(fullname))
                using (var compressStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();
                    CopyTo(compressStream, memStream);
                    memStream.Position = 0;
                    return memStream;
                }
            }

            return executingAssembly.GetManifestResourceStream(fullname);
        }

        /// <summary>
        /// Translates a lookup key into a resource name through the given table; returns null when
        /// the key is absent, which callers treat as not embedded.
        /// </summary>
        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        static byte[] ReadStream(Stream stream)
        {
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        /// <summary>
        /// Returns null when the key has no assembly resource. Otherwise it reads the assembly
        /// bytes and loads them, passing symbol bytes as well when symbolNames holds the same key.
        /// </summary>
        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var resourceName = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                resourceName = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, resourceName);
            }
            byte[] assemblyBytes;
            using (var stream = LoadStream(assemblyNames, resourceName))
            {
                if (stream == null) return null;
                assemblyBytes = ReadStream(stream);
            }
            using (var stream = LoadStream(symbolNames, resourceName))
            {
                if (stream != null)
                {
                    var symbolBytes = ReadStream(stream);
                    return Assembly.Load(assemblyBytes, symbolBytes);
                }
            }

            return Assembly.Load(assemblyBytes);
        }

        /// <summary>
        /// Loaded assemblies are checked before the embedded bytes, because Assembly.Load on a byte
        /// array creates a new assembly each time and would otherwise give a second request a
        /// second copy.
        /// </summary>
        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            lock (nullCacheLock)
            {
                // Keyed by the raw e.Name string, so the same assembly requested with a different
                // version or token string is looked up again.
                if (nullCache.ContainsKey(e.Name))
                {
                    return null;
                }
            }

            var requestedAssemblyName = new AssemblyName(e.Name);

            var assembly = ReadExistingAssembly(requestedAssemblyName);
            if (assembly != null) return assembly;

            assembly = ReadFromDiskCache(tempBasePath, requestedAssemblyName);
            if (assembly != null) return assembly;

            assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssemblyName);

            if (assembly == null)
            {
                lock (nullCacheLock)
                {
                    // Recorded before the fallback load below, so a nested AssemblyResolve for
                    // this same name raised by that load returns null at once instead of
                    // recursing.
                    nullCache[e.Name] = true;
                }

                // Only names whose flags equal exactly Retargetable get a plain Assembly.Load
                // attempt; otherwise null is returned.
                if (requestedAssemblyName.Flags == AssemblyNameFlags.Retargetable) assembly = Assembly.Load(requestedAssemblyName);
            }

            return assembly;
        }

        static void CreateDirectory(string tempBasePath)
        {
            if (!Directory.Exists(tempBasePath)) Directory.CreateDirectory(tempBasePath);
        }

        /// <summary>
        /// Maps a resource name to a path relative to the temp base. In a 64-bit process,
        /// costura64.dotras.dll drops its 10-character prefix costura64. and becomes 64\dotras.dll.
        /// costura.newtonsoft.json.dll.compressed drops costura. and the 11-character .compressed
        /// to give newtonsoft.json.dll. A name with the other bitness prefix is returned unchanged.
        /// </summary>
        static string ResourceNameToPath(string lib)
        {
            var subPath = IntPtr.Size == 8 ? "64" : "32";
            var path = lib;

            if (lib.StartsWith("costura" + subPath + ".")) path = Path.Combine(subPath, lib.Substring(10));
            else if (lib.StartsWith("costura.")) path = lib.Substring(8);

            if (path.EndsWith(".compressed")) path = path.Substring(0, path.Length - 11);
            return path;
        }

        /// <summary>
        /// Hashes the file with SHA-1 and writes each byte as two uppercase hex digits, giving 40
        /// characters in the same form as the checksums table. The share flags let the file be
        /// opened while another process holds it for writing or deletion.
        /// </summary>
        static string CalculateChecksum(string filename)
        {
            using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
            using (var bufferedStream = new BufferedStream(stream))
            using (var sha1 = new SHA1CryptoServiceProvider())
            {
                var checksum = sha1.ComputeHash(bufferedStream);
                var result = new StringBuilder(2 * checksum.Length);
                foreach (var b in checksum) result.AppendFormat("{0:X2}", b);
                return result.ToString();
            }
        }

        static void InternalPreloadUnmanagedLibraries(string tempBasePath, IEnumerable<string> libs, Dictionary<string, string> checksums)
        {
            foreach (var dll in libs)
            {
                var path = ResourceNameToPath(dll);
                var outputFile = Path.Combine(tempBasePath, path);
                // An existing file whose hash differs from the expected value is deleted, and the
                // next check rewrites it from the resource.
                if (File.Exists(outputFile) && CalculateChecksum(outputFile) != checksums[dll]) File.Delete(outputFile);
                if (!File.Exists(outputFile))
                {
                    // Preload names do not end in .compressed, so LoadStream returns the raw
                    // resource stream and it is copied byte for byte.
                    using (var input = LoadStream(dll))
                    using (var output = File.OpenWrite(outputFile)) CopyTo(input, output);
                    MoveFileEx(outputFile, null, 4);
                }
            }

            // Adds the temp base to the DLL search path, then loads every .dll entry by its full
            // path, so those libraries are already in the process before anything calls into them.
            SetDllDirectory(tempBasePath);
            foreach (var dll in libs)
            {
                var path = ResourceNameToPath(dll);
                if (path.EndsWith(".dll")) LoadLibrary(Path.Combine(tempBasePath, path));
            }
        }

        /// <summary>
        /// Serializes extraction across processes: every process using the same hash shares this
        /// named mutex. The rule granting the world SID full control lets processes under other
        /// accounts open it too.
        /// </summary>
        static void PreloadUnmanagedLibraries(
                string hash,
                string tempBasePath,
                IEnumerable<string> libs,
                Dictionary<string, string> checksums
            )
        {
            var mutexId = string.Format("Global\\Costura{0}", hash);
            using (var mutex = new Mutex(false, mutexId))
            {
                var allowEveryoneRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                var securitySettings = new MutexSecurity();
                securitySettings.AddAccessRule(allowEveryoneRule);
                mutex.SetAccessControl(securitySettings);

                var hasHandle = false;
                try
                {
                    try
                    {
                        // Waits up to 60 seconds and throws TimeoutException if the mutex is still
                        // held. An abandoned mutex still grants ownership, so extraction goes
                        // ahead after a holder exited without releasing it.
                        hasHandle = mutex.WaitOne(60000, false);

                        if (hasHandle == false) throw new TimeoutException("Timeout waiting for exclusive access");
                    }
                    catch (AbandonedMutexException)
                    {
                        hasHandle = true;
                    }

                    var subPath = IntPtr.Size == 8 ? "64" : "32";
                    // CreateDirectory also creates the missing base folder, so one call prepares
                    // both <base> and <base>\32 or <base>\64.
                    CreateDirectory(Path.Combine(tempBasePath, subPath));

                    InternalPreloadUnmanagedLibraries(tempBasePath, libs, checksums);

                }
                finally
                {
                    // Released only when acquired, because ReleaseMutex throws on a mutex this
                    // thread does not own.
                    if (hasHandle) mutex.ReleaseMutex();
                }
            }
        }

        public static void Attach()
        {
            if (Interlocked.Exchange(ref isAttached, 1) == 1) return;

            const string hash = "AEE472FE78ED0E3947688D7EE592F099";
            // Each hash value gets its own folder, so files extracted for a different hash never
            // satisfy these checks.
            tempBasePath = Path.Combine(Path.Combine(Path.GetTempPath(), "Costura"), hash);

            var preload = IntPtr.Size == 8 ? preload64List : preload32List;
            // Native libraries are extracted and loaded before the resolve handler is hooked, and
            // tempBasePath is already set for ReadFromDiskCache.
            PreloadUnmanagedLibraries(hash, tempBasePath, preload, checksums);

            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }
    }
}
