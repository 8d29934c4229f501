/*
 * Mutable settings bag for a legacy import run: update-existing and dry-run flags, creator email,
 * chosen steps and voucher expiry months.
 */
#nullable enable
using System;
using System.Collections.Generic;

namespace MelsaTor.Core.LegacyImport {
    public sealed class LegacyImportOptions {
        public bool UpdateExisting { get; set; }
        public bool DryRun { get; set; }
        public string? CreatedByEmail { get; set; }
        /// <summary>
        /// Step names match case-insensitively; the set starts empty.
        /// </summary>
        public HashSet<string> Steps { get; set; } = new(StringComparer.OrdinalIgnoreCase);
        public int VoucherExpireMonths { get; set; } = 3;
    }
}
