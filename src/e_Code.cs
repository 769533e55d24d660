namespace CalriRix
{
	//本模块用到的其它代码

	public struct e_Source
	{
		public static int nEdit = 1;	//编辑(详细资料)级
	}

	/// <summary>
	/// 回访任务(CRM_CALLBACK_TASK.STATUS)的状态码:
	/// 0-待回访(新任务) 1-回访中(挂起,待再次呼叫) 2-回访成功 3-回访失败(放弃或呼叫超次)
	/// 回访任务列表(frmCallBack_Task_list)按这些值显示和筛选, 0和1为未完成的任务
	/// </summary>
	public struct e_Status_task
	{
		public static int nCallBacking = 1;	//回访中
		public static int nSucces = 2;		//回访成功
		public static int nFail = 3;		//回访失败
	}

	//出库单(CRM_PRODUCT_STORAGE_OUTCOME.STATUS)的状态: 0-待审核 1-待财务确认 2-待分拣 3-待出库 4-配送中 5-退货 6-返厂处理 7-完成 8-配送失败
	public struct e_Status_productoutin
	{
		public static int nNORMAL = 7;	//完成
		public static int nCancel = 5;	//退货
	}

	//坐席的工单权限(配置中 agent_levels 的值)
	public struct e_Level_cust
	{
		public static int case_admin = 1;	//工单管理
		public static int case_modi = 2;	//工单修改
	}

	//模块的程序集名
	public struct e_DllName
	{
		public static string TV_Shoping = "CalriRix";	//电视购物
	}
}
