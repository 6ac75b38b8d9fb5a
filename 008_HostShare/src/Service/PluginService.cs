/*
 * Discovers plug-in assemblies in a folder, creates them and keeps the instances in the shared
 * static PlugInsList, and passes start requests on to StartEvent subscribers. Scan calls the
 * extension-based Find with ".dll" and ".exe". For each DLL that contains exactly one type
 * implementing an interface named IDllPlugin, LoadingEvent is raised with the path and an instance
 * is created. That instance is started when HasLauncher is true and then added to the list.
 * HasLauncher must therefore be set before Scan for OnStart to run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace HostShare.Service {    
    /// <summary>
    /// 插件挂载服务
    /// </summary>
    public static class PluginService {
        /// <summary>
        /// 加载插件路径事件
        /// </summary>
        public static event LoadingHandler LoadingEvent;
        /// <summary>
        /// 加载插件路径委托
        /// </summary>
        /// <param name="pluginPath"></param>
        public delegate void LoadingHandler(string pluginPath);

        /// <summary>
        /// 启动插件服务事件
        /// </summary>
        public static event StartHandler StartEvent;
        /// <summary>
        /// 启动插件服务委托
        /// </summary>
        /// <param name="pluginPath"></param>
        public delegate void StartHandler(string pluginPath, object tag);

        /// <summary>
        /// 搜索路径下插件名称的程序集
        /// </summary>
        /// <param name="path"></param>
        /// <param name="postfix"></param>
        /// <returns></returns>
        public static string[] Find(string path, string[] postfix) {
            DirectoryInfo di = new DirectoryInfo(path);
            FileInfo[] fia = di.GetFiles();

            // Returns the single type in the assembly that implements the named interface; zero or
            // several matches give null, so such a DLL is skipped.
            Func<string, string, Type> loading = (plugPath, plugName) => {
                byte[] bt = File.ReadAllBytes(plugPath);

                // Loading from bytes leaves the file on disk unlocked. A file that is not a .NET
                // assembly is skipped.
                Assembly assembly;
                try {
                    assembly = Assembly.Load(bt);
                } catch (BadImageFormatException) {
                    return null;
                }
                IEnumerable<Type> get = from s in assembly.GetTypes() where s.GetInterface(plugName) != null select s;

                if (get.Count() == 1) {
                    return get.ElementAt(0);
                } else {
                    return null;
                }
            };

            // Extensions are compared with case-sensitive equality, so ".DLL" does not match.
            // Files with the ".exe" extension match but nothing is done for them here.
            foreach (string tag in postfix) {
                foreach (FileInfo fn in fia) {
                    if (fn.Extension == tag) {
                        if (tag.Equals(".dll")) {
                            Type dllType = loading(fn.FullName, "IDllPlugin");

                            if (dllType != null) {
                                LoadingEvent?.Invoke(fn.FullName);

                                // Needs a public parameterless constructor on the plug-in type
                                // found in the byte-loaded assembly.
                                IDllPlugin idll = (IDllPlugin)Activator.CreateInstance(dllType);
                                if(HasLauncher)
                                    idll.OnStart();

                                // Nothing checks for earlier entries, so scanning the same folder
                                // twice adds a second instance of each plug-in.
                                PlugInsList.Add(idll);
                            }
                        }
                    }
                }
            }

            // Always returns null; results come out through PlugInsList and LoadingEvent instead.
            return null;
        }

        /// <summary>
        /// 搜索路径下匹配的文件名（如 "*.exe"），由宿主自行加载
        /// </summary>
        public static string[] Find(string path, string pattern) {
            // Returns bare file names, not full paths, so the caller must combine them with path
            // before loading.
            return new DirectoryInfo(path).GetFiles(pattern).Select(f => f.Name).ToArray();
        }


        /// <summary>
        /// 启动插件服务
        /// </summary>
        /// <param name="pluginNm"></param>
        public static void Start(string pluginNm, object tag) {
            // Does nothing when no handler is subscribed.
            StartEvent?.Invoke(pluginNm, tag);
        }

        /// <summary>
        /// 扫描路径下所有插件
        /// </summary>
        /// <param name="pluginPath"></param>
        public static void Scan(string pluginPath) {
            Find(pluginPath, new string[] { ".dll", ".exe" });
        }

        public static readonly List<IPlugIn> PlugInsList = new List<IPlugIn>();
        private static bool hasLauncher;

        /// <summary>
        /// 是否有启动器
        /// </summary>
        public static bool HasLauncher { get => hasLauncher; set => hasLauncher = value; }
    }
}
