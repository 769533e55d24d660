namespace CalriRix
{
	//案例常用的信息

	public struct e_Status_case
	{
		/// <summary>
		/// Case status codes. The gaps are part of the numbering, and values are compared
		/// numerically elsewhere, so existing numbers must not change.
		/// </summary>
		public static int nTemp_Save = 0;  //保存
		public static int nAnsCall = 1; //初接
		public static int nCallBack = 9; //回访
		public static int nSigned = 10;  //已签订
		public static int nCheck_pass = 11;  //稽核通过
		public static int nPayment_pass = 12;  //财审通过
		public static int nDistrib = 15;  //已发货
		public static int nDelivering = 16; //配送客户确认中
		public static int nFinish = 18;  //配送完成
		public static int nSigned_fail = 20;  //客户拒签
		public static int nCheck_unPass = 21;  //客服不通过
		public static int nReturn = 29;  //退货
		public static int nDeliverFail = 30;  //配送户未找到
		public static int nClose = 100;  //已关闭
    
	}
}
