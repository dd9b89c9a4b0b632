/*
 * Links a payment reference to an email and device and records a replacement reference, a used
 * flag and creation and change times.
 */
using System;

namespace VALTETIA.SharedLibrary.Data
{
    public class ResolvePayData
    {
        public int SN { get; set; }
        public string PayRef { get; set; }
        public string Email { get; set; }
        public string DeviceId { get; set; }
        /// <summary>
        /// NewRef and IsUsed are plain values; nothing here sets IsUsed when NewRef is filled.
        /// </summary>
        public string NewRef { get; set; }
        public bool IsUsed { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
    }
}
