/*
 * Keeps one scraping session's changing state in a single object that the rest of the tool reads
 * and writes through public properties. The constructor puts every property into a known starting
 * state: text empty, paging at 1, target 10, flags off, counters zero and fresh empty lists, so
 * callers can add to the lists without null checks. SetData later swaps in whole result and log
 * lists and stamps the time. The class adds no locking or call order, so callers decide who
 * updates which property.
 */
using System;
using System.Collections.Generic;

namespace Obsalin
{
    /// <summary>
    /// Kelas untuk menyimpan data session aplikasi.
    /// </summary>
    public class AppSession
    {
        /// <summary>
        /// Mendapatkan atau Menyetel Kode Lead.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel Nama Lead.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel Proses Terakhir saat aplikasi ditutup.
        /// </summary>
        public string LastProcess { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel Kata kunci terakhir saat pencarian.
        /// </summary>
        public string SearchKeyword { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel Kategori pencarian.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel Target Data.
        /// </summary>
        public int TargetLimit { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel Mode Debug.
        /// </summary>
        public bool IsDebug { get; set; }

        /// <summary>
        /// Apakah Load Image di Browser aktif?
        /// </summary>
        public bool IsLoadImage { get; set; }

        /// <summary>
        /// Page Yang sudah di Proses
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Scroll Ke
        /// </summary>
        public int ScrollKe { get; set; }

        /// <summary>
        /// Proses Scraping.
        /// </summary>
        public bool IsProcessing { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel status apakah harus menghentikan proses scroll.
        /// </summary>
        public bool IsStopScroll { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel Konfigurasi Scraping yang digunakan.
        /// </summary>
        public AppSettings Cfg { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel Daftar target yang akan dituju dan di proses.
        /// </summary>
        public List<LeadTarget> Targets { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel Daftar hasil Scraping.
        /// </summary>
        public List<Lead> Results { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel Secara detail Log data yang sudah di proses.
        /// Bisa di tampilkan ke monitoring.
        /// </summary>
        public List<Log> Logs { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel ID yang terkumpul.
        /// </summary>
        public List<string> ListIds { get; set; }

        /// <summary>
        /// Mendapatkan atau Menyetel ID string yang terkumpul.
        /// </summary>
        public List<string> ListIdsStr { get; set; }

        /// <summary>
        /// Jumlah data baru yang di insert.
        /// </summary>
        public int JmlInsert { get; set; }

        /// <summary>
        /// Jumlah data yang di update.
        /// </summary>
        public int JmlUpdate { get; set; }

        /// <summary>
        /// Jumlah ID yang di Ignored dari insert / update.
        /// </summary>
        public int JmlIgnored { get; set; }

        /// <summary>
        /// Kapan Update terakhir.
        /// </summary>
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Konstruktor untuk membuat objek baru <see cref="AppSession"/>.
        /// </summary>
        /// <param name="code">Kode session.</param>
        /// <param name="cfg">Konfigurasi aplikasi saat ini.</param>
        public AppSession(string code, string name, AppSettings cfg)
        {
            // Inisialisasi Default
            this.Code = code;
            this.Name = name;
            // Text properties start as empty strings rather than null, so string calls on them
            // work before a search is set up.
            this.LastProcess = "";
            this.SearchKeyword = "";
            this.Category = "";
            // The target of 10 holds until a caller changes TargetLimit, and the class never
            // checks it against Results.
            this.TargetLimit = 10;
            this.IsDebug = false;
            this.IsLoadImage = false;
            // Paging and scrolling both count from 1, so the first page and the first scroll step
            // are each numbered 1.
            this.Page = 1;
            this.ScrollKe = 1;
            // A fresh session is neither processing nor asked to stop scrolling.
            this.IsProcessing = false;
            this.IsStopScroll = false;

            // The settings object is kept by reference, so changes made to it elsewhere are seen
            // here.
            this.Cfg = cfg;
            // Each list is created new, so two sessions share no list unless SetData is given the
            // same one for both.
            this.Targets = new List<LeadTarget>();
            this.Results = new List<Lead>();
            this.Logs = new List<Log>();
            this.ListIds = new List<string>();
            this.ListIdsStr = new List<string>();

            // Counters start at zero, and nothing in this class increments them.
            this.JmlInsert = 0;
            this.JmlUpdate = 0;
            this.JmlIgnored = 0;

            // Both the constructor and SetData stamp UTC time, so the two values compare directly.
            this.LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Menyimpan data ke <see cref="AppSession"/>.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            // The given lists replace the current ones by reference, not by copying. Later changes
            // the caller makes to them show up in the session, and a null argument is stored as
            // null.
            this.Results = results;
            this.Logs = logs;
            // After construction, only SetData refreshes LastUpdate; setting properties directly
            // leaves it unchanged.
            this.LastUpdate = DateTime.UtcNow;
        }
    }
}
