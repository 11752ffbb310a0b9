// Windows 简繁转换的替身（stand-in）：Windows 上 StrConv 交给操作系统转换，这里交给 ICU 的转写器
// Hans-Hant 和 Hant-Hans（Debian 的 uconv，软件包 icu-devtools），输入输出都是 UTF-8。
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Microsoft.VisualBasic
{
    /// <summary>
    /// 转换方式
    /// </summary>
    public enum VbStrConv
    {
        /// <summary>
        /// Only two members with values 0 and 1 here, whereas the library's VbStrConv is a flags
        /// enum in which SimplifiedChinese is 256 and TraditionalChinese 512.
        /// </summary>
        SimplifiedChinese,
        TraditionalChinese
    }

    /// <summary>
    /// 字符串转换
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// 简繁转换
        /// </summary>
        /// <param name="str">要转换的字符串</param>
        /// <param name="Conversion">转换方式</param>
        /// <param name="LocaleID">区域编号，不使用</param>
        /// <returns>转换后的字符串</returns>
        public static string StrConv(string str, VbStrConv Conversion, int LocaleID) {
            try {
                string transliterator = Conversion == VbStrConv.TraditionalChinese ? "Hans-Hant" : "Hant-Hans";
                ProcessStartInfo startInfo = new ProcessStartInfo("uconv", "-f utf-8 -t utf-8 -x " + transliterator) {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    StandardOutputEncoding = Encoding.UTF8
                };
                using (Process process = Process.Start(startInfo)) {
                    byte[] bytes = Encoding.UTF8.GetBytes(str ?? "");
                    process.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
                    process.StandardInput.Close();
                    string result = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0) {
                        throw new InvalidOperationException("uconv -x " + transliterator + " exited with code " + process.ExitCode);
                    }
                    return result;
                }
            } catch {
                throw;
            }
        }
    }
}
