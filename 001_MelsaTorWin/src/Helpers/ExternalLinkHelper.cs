using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Win;

namespace MelsaTor.Win.Helpers
{
    /// <summary>
    /// Служит для получения данных ссылок, при открытии MelsaTor с внешней ссылки.
    /// </summary>
    public static class ExternalLinkHelper
    {
        /// <summary>
        /// Проверяет, был ли запущен MelsaTor с внешней ссылки.
        /// </summary>
        /// <param name="args">Аргументы запуска</param>
        public static bool IsRunningFromExternalLink(string[] args)
        {
            // Matches any first argument that starts with "melsator". The comparison is
            // culture-sensitive and case-sensitive.
            return args.Length > 0 && args[0].StartsWith("melsator");
        }

        /// <summary>
        /// Проверяет что это внешняя ссылка.
        /// </summary>
        /// <param name="message">Сообщение</param>
        public static bool IsExternalLink(string message)
        {
            return !string.IsNullOrEmpty(message) && message.StartsWith("melsator");
        }

        /// <summary>
        /// Список ожидающих ссылок перед загрузкой формы.
        /// </summary>
        public static List<string> PendingLinkList = [];

        /// <summary>
        /// Ставит ссылку в очередь на обработку.
        /// </summary>
        /// <param name="link">Внешняя ссылка.</param>
        public static void QueueLink(string link)
        {
            // Duplicates are ignored, so the same link received twice is processed only once.
            if (PendingLinkList.Contains(link))
                return;

            PendingLinkList.Add(link);
        }

        /// <summary>
        /// Обрабатывает ссылки из очереди.
        /// </summary>
        public static void ProcessLinkQueue()
        {
            if (PendingLinkList.Count <= 0)
                return;

            // Every queued link is handled in arrival order, and then the whole list is emptied.
            PendingLinkList.ForEach(link => ProcessExternalLink(link));
            PendingLinkList.Clear();
        }

        /// <summary>
        /// Обработка ссылок из очереди.
        /// </summary>
        public static void ProcessExternalLink(string link, string title = "")
        {
            string[] parts = link.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // Empty segments are removed, so a link with fewer than two non-empty slash-separated
            // parts is ignored.
            if (parts.Count() <= 1)
                return;

            string linkPartId = parts[1];
            (GlobalVariablesWin.MainForm as Forms.frmFluentMain)?.OpenMenuItem(linkPartId, title);
        }
    }


}
