/*
 * Row type for the payments table that sqlite-net maps by property name. Id is filled by the
 * database on insert, and Email is indexed.
 */
using System;
using SQLite;

namespace VALTETIA.Mobile.Tables
{
    public class Payment
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public string Email { get; set; }

        public decimal Amount { get; set; }

        public string Descrip { get; set; }

        public string Category { get; set; }

        public string Language { get; set; }

        public string CYear { get; set; }

        public string Reference { get; set; }

        public string LanguageLabel { get; set; }

        /// <summary>
        /// Defaults to local time when the object is created.
        /// </summary>
        public DateTime PaymentDate { get; set; } = DateTime.Now;
    }
}
