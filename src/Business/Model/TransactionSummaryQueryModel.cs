/*
 * Carries the search filters for summary rows: each property declared here that is set becomes one
 * SQL condition on the column of the same name, while Page and Size from the base class only page
 * the result.
 */
using GALREVAN.Framework.Business;

namespace GALREVAN.ZalroLio.ExtendBusiness.Model
{
    public class TransactionSummaryQueryModel : PaginationRequest
    {
        public Guid id { get; set; }
        public Guid ApplicationId { get; set; }
        /// <summary>
        /// Not nullable, so 0 means no filter and group 0 cannot be searched for.
        /// </summary>
        public int NHOMTH { get; set; }
        public int NHOM { get; set; }
        public string MAKH { get; set; }
        public string MAHS { get; set; }
        public string MATB_SD { get; set; }
        public int? PERIOD { get; set; }
        public string LES { get; set; }
        public string SOTB { get; set; }
        public string TENTB { get; set; }
        public string MAKT { get; set; }
        public string TENKH { get; set; }
        public string DIACHI { get; set; }
        public string MANHOM { get; set; }
        public string TENNHOM { get; set; }
        public string TENCS { get; set; }
        /// <summary>
        /// Matches by equality, and summary rows hold the first of the month at midnight.
        /// </summary>
        public DateTime? THANG { get; set; }
        public int? SOCUOC { get; set; }
        public decimal? THANHTIEN { get; set; }
        public decimal? THANHTIENVND { get; set; }
        public decimal? VAT { get; set; }
        public decimal? GIAMTRU { get; set; }
        public string HINHTHUC { get; set; }
        public decimal? TYGIA { get; set; }
    }
}
