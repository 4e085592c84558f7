/*
 * Reports a voucher redemption: the amount, a success flag that starts false, and an error kind
 * that starts as VoucherCodeNotFound.
 */
namespace lanviNix.Webservice.Classes
{
	public class VoucherToCashResult
	{
		public VoucherToCashResult()
		{
			ExceptionType = ExceptionType.VoucherCodeNotFound;
		}

		public double Amount { get; set; }
		public ExceptionType ExceptionType { get; set; }
		public bool Succeeded { get; set; }
	}
}
