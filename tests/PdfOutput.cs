/*
 * Prints through a given action and returns the text of the PDFs that the PDF print queue writes.
 * It lists the PDF folder before and after printing, polls lpstat until the queue is empty and
 * enough new files appear, then converts each new file with pdftotext. A single lock serialises
 * callers, so one call's file difference never picks up another test's PDFs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// 读回替身打印机（CUPS 队列 PDF，cups-pdf）打出的小票：cups-pdf 把每个作业写成
    /// 打印用户家目录下 PDF 文件夹里的一个 PDF（root 为 /root/PDF），pdftotext 取出其中的文字。
    /// </summary>
    public static class PdfOutput
    {
        /// <summary>
        /// cups-pdf 的输出目录（cups-pdf.conf：Out ${HOME}/PDF）
        /// </summary>
        public static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        private static readonly object _lock = new object();

        /// <summary>
        /// 执行 print，等新出现 expectedCount 个 PDF 且队列 PDF 的作业全部打完（最多 timeoutSeconds 秒，
        /// 所以后台线程里打印的小票也等得到），返回这期间新出现的 PDF 的文字（多个按写出顺序相连）；
        /// 没有打出 PDF 时返回空串（查"不打印"时给小的 timeoutSeconds）。调用之间互斥，各测试的小票不会混在一起；
        /// 等待时处理界面消息，可在界面线程上调用。
        /// </summary>
        public static string TextOf(Action print, int expectedCount = 1, int timeoutSeconds = 60)
        {
            // 等锁时也处理界面消息：持锁的测试可能正等着本线程上的界面操作
            while (!Monitor.TryEnter(_lock, 100))
            {
                System.Windows.Forms.Application.DoEvents();
            }
            try
            {
                var before = PdfFiles();
                print();
                var deadline = DateTime.Now.AddSeconds(timeoutSeconds);
                List<string> added;
                while (true)
                {
                    // 先看队列再列文件：队列空时已打完的作业的文件都已写完
                    bool busy = Run("lpstat", "-o PDF").Trim().Length > 0;
                    added = PdfFiles().Except(before).ToList();
                    // The loop also stops at the deadline, in which case it returns whatever was
                    // found, possibly nothing.
                    if ((!busy && added.Count >= expectedCount) || DateTime.Now > deadline)
                    {
                        break;
                    }
                    // 在界面线程上调用时照常处理消息，后台打印里 Invoke 回界面线程的步骤才走得下去
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(100);
                }
                // New files are joined in write-time order. For example, two receipts give their
                // two texts separated by one "\n".
                return string.Join("\n", added.OrderBy(file => File.GetLastWriteTimeUtc(file))
                    .Select(file => Run("pdftotext", "\"" + file + "\" -")));
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        private static List<string> PdfFiles()
        {
            // A missing folder counts as no files, so the first print, which may create the
            // folder, still shows up as new.
            return Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.pdf").ToList() : new List<string>();
        }

        private static string Run(string fileName, string arguments)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8
            };
            using (var process = Process.Start(startInfo))
            {
                // Standard output is read to the end before WaitForExit, so a long output cannot
                // fill the pipe and stall the child process.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
