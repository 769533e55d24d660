-- CalriRix: the CRM database (MariaDB standing in for SQL Server; the connection runs with sql_mode MSSQL)
-- Every table and column the code uses, and the lookup rows the jobs need before they can run.
-- Loads repeatedly (setup.sh): tables are made only when missing, lookup rows are not duplicated, user data stays.
-- Dates the code writes as text (DateTime.ToString(), 'yyyyMMdd', 'yyyy-MM-dd HH:mm:ss') are VARCHAR.
SET NAMES utf8mb4;
SET sql_mode = 'MSSQL';

/* ---------------------------------------------------------------- dictionaries */
CREATE TABLE IF NOT EXISTS CRM_DIRECT_COMMON (		-- 数据字典: STORE_HOUSE 仓库, PRODUCT_CLASS 产品类别, VIPTYPE 会员类别
  FLD_NAME   VARCHAR(50)  NOT NULL,
  FLD_INDEX  INT          NOT NULL,			-- 代码; STORE_HOUSE 与 VIPTYPE 为 1..n 连续
  FLD_VALUE  VARCHAR(100) NOT NULL,			-- 显示文字
  PRIMARY KEY (FLD_NAME, FLD_INDEX)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_CASE_STATUS (
  STATUS_ID   INT         NOT NULL PRIMARY KEY,
  STATUS_NAME VARCHAR(50) NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_CONFIG (
  VARNAME  VARCHAR(50)  NOT NULL PRIMARY KEY,
  VARVALUE VARCHAR(255) NULL
) DEFAULT CHARSET=utf8mb4;

-- 工单字段定义, read by fun_CRM.Fill_Field / Fill_Grid (the code names FLD_VLEVELS, FLD_GROUP, FLD_GP_DISP_ORDER).
-- One row = one my_Field field: fill_fld(FLD_NAME, FLD_VALUE, FLD_WIDTH, FLD_CBO, FLD_RDONLY=0, .., FLD_DEFAULT, FLD_FORMAT);
-- FLD_CBO_LIST: for type 1 a list "a,b" or "0-a,1-b", or a SELECT of value and text column; for type 11 the Tag of its button.
CREATE TABLE IF NOT EXISTS CRM_CASE_DES (
  FLD_VALUE         VARCHAR(50)   NOT NULL PRIMARY KEY,	-- 字段名 (column of CRM_CASE2)
  FLD_NAME          VARCHAR(100)  NOT NULL,		-- 标题
  FLD_VLEVELS       INT           NOT NULL DEFAULT 1,	-- 位: 1 编辑 2 列表
  FLD_GROUP         INT           NOT NULL DEFAULT 255,	-- 工单类型组位 (get_group_by_type)
  FLD_GP_DISP_ORDER INT           NOT NULL DEFAULT 0,
  FLD_WIDTH         INT           NOT NULL DEFAULT 20,
  FLD_CBO           INT           NOT NULL DEFAULT 0,	-- my_Field 类型: 0 文本 1 列表 5 日期 11 列表+按钮
  FLD_CBO_LIST      VARCHAR(500)  NULL,
  FLD_RDONLY        INT           NOT NULL DEFAULT 0,
  FLD_DEFAULT       VARCHAR(100)  NULL,
  FLD_FORMAT        VARCHAR(20)   NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_PRODUCT_PROVIDER (
  PROVIDER_ID   VARCHAR(20)  NOT NULL PRIMARY KEY,
  PROVIDER_NAME VARCHAR(100) NOT NULL,
  PERSON        VARCHAR(50)  NULL,
  ZIP           VARCHAR(10)  NULL,
  ADDR          VARCHAR(200) NULL,
  TEL           VARCHAR(50)  NULL,
  MOBILE        VARCHAR(50)  NULL,
  FAX           VARCHAR(50)  NULL,
  EMAIL         VARCHAR(100) NULL,
  URL           VARCHAR(200) NULL,
  MEMO          VARCHAR(500) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_PRODUCT_DELIVER_DEPT (	-- 配送公司; DEPT_ID is stored as GHID_SEND
  DEPT_ID   VARCHAR(20)  NOT NULL PRIMARY KEY,
  DEPT_NAME VARCHAR(100) NOT NULL,
  PERSON    VARCHAR(50)  NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_TV_AD_INFO (
  AD_ID   VARCHAR(32)  NOT NULL PRIMARY KEY,
  AD_NAME VARCHAR(100) NULL
) DEFAULT CHARSET=utf8mb4;

/* ---------------------------------------------------------------- products */
CREATE TABLE IF NOT EXISTS CRM_PRODUCT_INFO (		-- no identity column: the row is copied whole into other tables
  PRODUCT_ID     INT           NOT NULL PRIMARY KEY,	-- the program takes the last id + 1
  PRODUCT_CODE   VARCHAR(50)   NOT NULL,
  PRODUCT_NAME   VARCHAR(200)  NOT NULL,
  PRODUCT_SNAME  VARCHAR(100)  NULL,
  PYM            VARCHAR(50)   NULL,
  PROVIDER_ID    VARCHAR(20)   NULL,
  PRODUCT_CLASS  INT           NULL,
  PRICE          DECIMAL(18,2) NULL,
  PRICE_MEM      DECIMAL(18,2) NULL,
  PRICE_MEM1     DECIMAL(18,2) NULL,			-- one PRICE_MEM<n> for each VIPTYPE row
  PRICE_MEM2     DECIMAL(18,2) NULL,
  PRICE_MEM3     DECIMAL(18,2) NULL,
  UNITS          VARCHAR(20)   NULL,
  MINSTORE       INT           NULL DEFAULT 0,
  LEVELS         INT           NULL,
  PRODUCT_TYPE   INT           NULL DEFAULT 0,		-- 0 单品 1 套餐 2 服务
  PROPERTY       INT           NULL DEFAULT 0,		-- 0 小件 1 大件 (with serial numbers)
  VALIDITY_DAYS  INT           NULL,
  CDATE          VARCHAR(30)   NULL,
  SDATE          VARCHAR(30)   NULL,
  GHID           VARCHAR(20)   NULL,
  DESP           VARCHAR(300)  NULL,
  BODYS          TEXT          NULL,
  KEY IX_INFO_CODE (PRODUCT_CODE),
  KEY IX_INFO_CLASS (PRODUCT_CLASS)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_PRODUCT_SET_DETIAL (	-- 套餐明细 [sic]
  PRODUCTSET_ID   INT           NOT NULL,
  PRODUCT_ID      INT           NOT NULL,
  PRODUCT_NAME    VARCHAR(200)  NULL,
  COUNTS          INT           NULL,
  PRODUCTSET_NAME VARCHAR(200)  NULL,
  PRODUCTSET_CODE VARCHAR(50)   NULL,
  PRICE_TOTAL     DECIMAL(18,2) NULL,
  PRIMARY KEY (PRODUCTSET_ID, PRODUCT_ID)
) DEFAULT CHARSET=utf8mb4;

/* ---------------------------------------------------------------- purchasing / stock-in */
CREATE TABLE IF NOT EXISTS CRM_PRODUCT_STORAGE_ORDER (	-- 采购单
  BATCH_NUM      VARCHAR(32)   NOT NULL PRIMARY KEY,
  CONTRACT_ID    VARCHAR(50)   NULL,
  PLAN_TYPE      INT           NULL,
  PRODUCT_CLASS  INT           NULL,
  PRODUCT_NAME   VARCHAR(200)  NULL,
  PRODUCT_ID     INT           NULL,
  PRODUCT_CODE   VARCHAR(50)   NULL,
  DESP           VARCHAR(300)  NULL,
  PROPERTY       INT           NULL,
  PRODUCT_SNAME  VARCHAR(100)  NULL,
  PYM            VARCHAR(50)   NULL,
  PROVIDER_ID    VARCHAR(20)   NULL,
  UNITS          VARCHAR(20)   NULL,
  UNAME          VARCHAR(100)  NULL,
  SNAME          VARCHAR(100)  NULL,
  PRICE          DECIMAL(18,2) NULL,
  PRICE_REAL     DECIMAL(18,2) NULL,
  COUNTS         INT           NULL,
  MONEY          DECIMAL(18,2) NULL,
  FREIGHT        DECIMAL(18,2) NULL,
  TAXRATE        DECIMAL(9,4)  NULL,
  PRICE_TAX      DECIMAL(18,2) NULL,
  PURPOSE        VARCHAR(50)   NULL,			-- the text itself
  PAYWAY         INT           NULL,
  ISPAY          INT           NULL DEFAULT 0,
  FIRSTPAYDATE   VARCHAR(30)   NULL,
  FIRSTPAYMONEY  DECIMAL(18,2) NULL,
  SECONDPAYDATE  VARCHAR(30)   NULL,
  SECONDPAYMONEY DECIMAL(18,2) NULL,
  THIRDPAYDATE   VARCHAR(30)   NULL,
  THIRDPAYMONEY  DECIMAL(18,2) NULL,
  SDATE          VARCHAR(30)   NULL,
  GHID           VARCHAR(20)   NULL,
  IFPASS         INT           NULL DEFAULT 0,
  GHID_PASS      VARCHAR(20)   NULL,
  MEMO           VARCHAR(500)  NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_PRODUCT_STORAGE_INCOME (	-- 入库单, one row a batch
  BATCH_NUM      VARCHAR(32)   NOT NULL,
  FLOW_ID        VARCHAR(32)   NULL,
  PRODUCT_CLASS  INT           NULL,
  PRODUCT_NAME   VARCHAR(200)  NULL,
  PRODUCT_ID     INT           NULL,
  PRODUCT_CODE   VARCHAR(50)   NULL,
  DESP           VARCHAR(300)  NULL,
  PROPERTY       INT           NULL,
  PRODUCT_SNAME  VARCHAR(100)  NULL,
  PYM            VARCHAR(50)   NULL,
  PROVIDER_ID    VARCHAR(20)   NULL,
  UNITS          VARCHAR(20)   NULL,
  STARTSERIALNO  VARCHAR(50)   NULL,
  ENDSERIALNO    VARCHAR(50)   NULL,
  PRICE          DECIMAL(18,2) NULL,
  PRICE_REAL     DECIMAL(18,2) NULL,
  COUNTS         INT           NULL,
  MONEY          DECIMAL(18,2) NULL,
  FREIGHT        DECIMAL(18,2) NULL,
  TAXRATE        DECIMAL(9,4)  NULL,
  PRICE_TAX      DECIMAL(18,2) NULL,
  SDATE_ARRIVE   VARCHAR(30)   NULL,
  STORE_HOUSE_ID INT           NULL DEFAULT 1,
  PTYPE          INT           NULL,			-- 0 单件 1 批量 2 退货 3 配送失败
  PDATE          VARCHAR(30)   NULL,
  CONTRACT_ID    VARCHAR(50)   NULL,
  ISINCOME       INT           NULL DEFAULT 0,
  SDATE_IN       VARCHAR(30)   NULL,
  GHID           VARCHAR(20)   NULL,
  GHID_RECV      VARCHAR(20)   NULL,
  MEMO           VARCHAR(500)  NULL,
  IFPASS         INT           NULL,
  KEY IX_INC_BATCH (BATCH_NUM),
  KEY IX_INC_PROD (PRODUCT_ID, STORE_HOUSE_ID)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_PRODUCT_STORAGE_INCOME_DETAIL (	-- 入库明细: one row a unit (大件) or a batch (小件)
  FLOW_ID        VARCHAR(32)   NOT NULL,
  BATCH_NUM      VARCHAR(32)   NULL,
  SERIAL_NO      VARCHAR(100)  NULL,
  PRODUCT_CLASS  INT           NULL,
  PRODUCT_NAME   VARCHAR(200)  NULL,
  PRODUCT_ID     INT           NULL,
  PRODUCT_CODE   VARCHAR(50)   NULL,
  DESP           VARCHAR(300)  NULL,
  PROPERTY       INT           NULL,
  PRODUCT_SNAME  VARCHAR(100)  NULL,
  PYM            VARCHAR(50)   NULL,
  PROVIDER_ID    VARCHAR(20)   NULL,
  UNITS          VARCHAR(20)   NULL,
  STARTSERIALNO  VARCHAR(50)   NULL,
  ENDSERIALNO    VARCHAR(50)   NULL,
  PRICE          DECIMAL(18,2) NULL,
  PRICE_MEM      DECIMAL(18,2) NULL,
  PRICE_REAL     DECIMAL(18,2) NULL,
  COUNTS         INT           NULL,
  MONEY          DECIMAL(18,2) NULL,
  FREIGHT        DECIMAL(18,2) NULL,
  TAXRATE        DECIMAL(9,4)  NULL,
  PRICE_TAX      DECIMAL(18,2) NULL,
  SDATE_ARRIVE   VARCHAR(30)   NULL,
  STORE_HOUSE_ID INT           NULL,
  PTYPE          INT           NULL,
  PDATE          VARCHAR(30)   NULL,
  CONTRACT_ID    VARCHAR(50)   NULL,
  ISINCOME       INT           NULL,
  SDATE_IN       VARCHAR(30)   NULL,
  GHID           VARCHAR(20)   NULL,
  GHID_RECV      VARCHAR(20)   NULL,
  MEMO           VARCHAR(500)  NULL,
  STATUS         VARCHAR(300)  NULL,			-- 产品状态描述 (text)
  KEY IX_DET_FLOW (FLOW_ID),
  KEY IX_DET_BATCH (BATCH_NUM)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_PRODUCT_STORAGE (	-- 库存: one row a unit (大件) or a batch (小件)
  FLOW_ID        VARCHAR(32)   NOT NULL,
  BATCH_NUM      VARCHAR(32)   NULL,
  SERIAL_NO      VARCHAR(100)  NULL,
  PRODUCT_CLASS  INT           NULL,
  PRODUCT_NAME   VARCHAR(200)  NULL,
  PRODUCT_ID     INT           NULL,
  PRODUCT_CODE   VARCHAR(50)   NULL,
  DESP           VARCHAR(300)  NULL,
  PROPERTY       INT           NULL,
  PRODUCT_SNAME  VARCHAR(100)  NULL,
  PYM            VARCHAR(50)   NULL,
  PROVIDER_ID    VARCHAR(20)   NULL,
  UNITS          VARCHAR(20)   NULL,
  STARTSERIALNO  VARCHAR(50)   NULL,
  ENDSERIALNO    VARCHAR(50)   NULL,
  PRICE          DECIMAL(18,2) NULL,
  PRICE_REAL     DECIMAL(18,2) NULL,
  COUNTS         INT           NULL,
  MONEY          DECIMAL(18,2) NULL,
  SDATE_ARRIVE   VARCHAR(30)   NULL,
  STORE_HOUSE_ID INT           NULL,
  PTYPE          INT           NULL,
  PDATE          VARCHAR(30)   NULL,
  ISINCOME       INT           NULL,
  SDATE_IN       VARCHAR(30)   NULL,
  MEMO           VARCHAR(500)  NULL,
  GHID           VARCHAR(20)   NULL,			-- search column only
  KEY IX_STO_FLOW (FLOW_ID),
  KEY IX_STO_BATCH (BATCH_NUM),
  KEY IX_STO_PROD (PRODUCT_ID, STORE_HOUSE_ID)
) DEFAULT CHARSET=utf8mb4;

/* ---------------------------------------------------------------- stock-out / payment / delivery */
CREATE TABLE IF NOT EXISTS CRM_PRODUCT_STORAGE_OUTCOME (	-- 出库: one row an order line; no identity column (rows are copied into PAYMENT); no CONTRACT_ID (the return code adds it to a copied row)
  FLOW_ID        VARCHAR(32)   NOT NULL,
  CASEID         VARCHAR(32)   NULL,
  USERID         VARCHAR(32)   NULL,
  UNAME          VARCHAR(100)  NULL,
  SNAME          VARCHAR(100)  NULL,
  PRODUCT_CLASS  INT           NULL,
  PRODUCT_NAME   VARCHAR(200)  NULL,
  PRODUCT_ID     INT           NULL,
  PRODUCT_CODE   VARCHAR(50)   NULL,
  PRODUCT_SNAME  VARCHAR(100)  NULL,
  PYM            VARCHAR(50)   NULL,
  PROPERTY       INT           NULL,
  UNITS          VARCHAR(20)   NULL,
  PRICE          DECIMAL(18,2) NULL,
  PRICE_MEM      DECIMAL(18,2) NULL,
  PROVIDER_ID    VARCHAR(20)   NULL,
  PROVIDER       VARCHAR(100)  NULL,			-- search column only
  DESP           VARCHAR(300)  NULL,
  PRICE_REAL     DECIMAL(18,2) NULL,
  COUNTS         INT           NULL,
  PRICE_TOTAL    DECIMAL(18,2) NULL,
  PRICE_COST     DECIMAL(18,2) NULL,
  SDATE          VARCHAR(30)   NULL,
  SDATE_OUT      VARCHAR(30)   NULL,
  GHID_SALES     VARCHAR(20)   NULL,
  GHID           VARCHAR(20)   NULL,
  GHID_SEND      VARCHAR(20)   NULL,
  OUTTYPE        VARCHAR(20)   NULL,			-- the text itself
  DELIVERTYPE    INT           NULL,			-- 0 配送 1 自提
  STORE_HOUSE_ID INT           NULL,
  BATCH_NUM      VARCHAR(32)   NULL,
  SERIAL_NO      VARCHAR(1000) NULL,
  SERIAL_NO_ALL  VARCHAR(1000) NULL,
  PDATE          VARCHAR(30)   NULL,
  STATUS         INT           NULL,			-- 0 待审核 1 待财务确认 2 待分拣 3 待出库 4 配送中 5 退货 6 返厂处理 7 完成 8 配送失败
  MEMO           VARCHAR(500)  NULL,
  AD_ID          VARCHAR(32)   NULL,
  AD_NAME        VARCHAR(100)  NULL,
  CTYPE          INT           NULL,
  PROV           VARCHAR(50)   NULL,
  CITY           VARCHAR(50)   NULL,
  KEY IX_OUT_FLOW (FLOW_ID),
  KEY IX_OUT_CASE (CASEID, PRODUCT_ID),
  KEY IX_OUT_BATCH (BATCH_NUM)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_PRODUCT_PAYMENT (	-- 财务确认: copies of stock-out / purchase rows + TYPE
  AUTOID         BIGINT        NOT NULL AUTO_INCREMENT PRIMARY KEY,
  CASEID         VARCHAR(32)   NULL,
  TYPE           INT           NULL,			-- 0 进货 1 订单返厂 2 销售 3 退货 4 完成 5 内部领用 6 入库返厂 7 借用 8 配送失败
  IFPASS         INT           NOT NULL DEFAULT 0,
  FLOW_ID        VARCHAR(32)   NULL,
  USERID         VARCHAR(32)   NULL,
  UNAME          VARCHAR(100)  NULL,
  CONTRACT_ID    VARCHAR(50)   NULL,
  STORE_HOUSE_ID INT           NULL,
  DELIVERTYPE    INT           NULL,
  PRODUCT_NAME   VARCHAR(200)  NULL,
  PROVIDER_ID    VARCHAR(20)   NULL,
  SERIAL_NO      VARCHAR(1000) NULL,
  PDATE          VARCHAR(30)   NULL,
  PRICE_REAL     DECIMAL(18,2) NULL,
  COUNTS         INT           NULL,
  PRICE_TOTAL    DECIMAL(18,2) NULL,
  STATUS         INT           NULL,
  GHID           VARCHAR(20)   NULL,
  MEMO           VARCHAR(500)  NULL,
  KEY IX_PAY_CASE (CASEID, TYPE)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_PRODUCT_DELIVER (		-- 配送单, one row a stock-out line
  FLOW_ID        VARCHAR(32)   NOT NULL,
  CASEID         VARCHAR(32)   NULL,
  USERID         VARCHAR(32)   NULL,
  UNAME          VARCHAR(100)  NULL,
  PERSON         VARCHAR(100)  NULL,
  TEL            VARCHAR(50)   NULL,
  MOBILE         VARCHAR(50)   NULL,
  FAX            VARCHAR(50)   NULL,
  EMAIL          VARCHAR(100)  NULL,
  ADDRESS        VARCHAR(300)  NULL,
  ZIP            VARCHAR(10)   NULL,
  PROV           VARCHAR(50)   NULL,
  CITY           VARCHAR(50)   NULL,
  VIPTYPE        INT           NULL,
  PAYMENTTYPE    VARCHAR(50)   NULL,
  PREMONEY       DECIMAL(18,2) NULL,
  FEE_EXTRA      DECIMAL(18,2) NULL,
  MEMO           VARCHAR(500)  NULL,
  PRODUCT_ID     INT           NULL,
  PRODUCT_CODE   VARCHAR(50)   NULL,
  PRODUCT_NAME   VARCHAR(200)  NULL,
  PRODUCT_SNAME  VARCHAR(100)  NULL,
  PYM            VARCHAR(50)   NULL,
  PROVIDER_ID    VARCHAR(20)   NULL,
  DESP           VARCHAR(300)  NULL,
  SERIAL_NO      VARCHAR(1000) NULL,
  UNITS          VARCHAR(20)   NULL,
  PRICE          DECIMAL(18,2) NULL,
  PRICE_MEM      DECIMAL(18,2) NULL,
  PRICE_REAL     DECIMAL(18,2) NULL,
  COUNTS         INT           NULL,
  PRICE_TOTAL    DECIMAL(18,2) NULL,
  GHID_SALES     VARCHAR(20)   NULL,
  GHID_DELIVER   VARCHAR(20)   NULL,
  GHID_SEND      VARCHAR(20)   NULL,
  SDATE          VARCHAR(30)   NULL,			-- 'yyyyMMdd'
  SDATE_OUT      VARCHAR(30)   NULL,
  IFPRINT        INT           NULL DEFAULT 0,
  STATUS         INT           NULL,
  KEY IX_DLV_FLOW (FLOW_ID),
  KEY IX_DLV_CASE (CASEID)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_PRODUCT_DELIVER_RETURN_EC (	-- 配送公司返回的 EC 清单 (Excel import)
  CASEID       VARCHAR(32)  NOT NULL,
  USERID       VARCHAR(32)  NULL,
  CASE_STATUS  VARCHAR(50)  NULL,			-- 配送失败 | 退货 | other text
  CASENAME     VARCHAR(200) NULL,
  UNAME        VARCHAR(100) NULL,
  TEL          VARCHAR(50)  NULL,
  MOBILE       VARCHAR(50)  NULL,
  ADDRESS      VARCHAR(300) NULL,
  ZIP          VARCHAR(10)  NULL,
  MEMO         VARCHAR(500) NULL,
  PERSON       VARCHAR(100) NULL,
  PRICE_TOTAL  VARCHAR(30)  NULL,
  EC_NUM       VARCHAR(50)  NULL,
  SDATE        VARCHAR(30)  NULL,
  GHID_SEND    VARCHAR(20)  NULL,
  DELIVERFAIL  VARCHAR(200) NULL,
  GHID         VARCHAR(20)  NULL,
  STATUS       INT          NOT NULL DEFAULT 0,	-- 0 未处理 1 已处理 2 失败
  KEY IX_REC_CASE (CASEID)
) DEFAULT CHARSET=utf8mb4;

/* ---------------------------------------------------------------- stocktaking */
CREATE TABLE IF NOT EXISTS CRM_PRODUCT_STORAGE_REPORT (	-- template of CRM_PRODUCT_STORAGE_REPORT_<house>_<yyyyMMdd>
  AUTOID          INT           NOT NULL AUTO_INCREMENT PRIMARY KEY,
  BATCH_NUM       VARCHAR(32)   NULL,
  PRODUCT_CLASS   INT           NULL,
  PRODUCT_ID      INT           NULL,
  PRODUCT_CODE    VARCHAR(50)   NULL,
  PRODUCT_NAME    VARCHAR(200)  NULL,
  LASTSTOCKNUM    INT           NULL,
  INNUM           INT           NULL,
  OUTNUM          INT           NULL,
  STOCKNUM        INT           NULL,
  STOCKMONEY      DECIMAL(18,2) NULL,
  REALSTOCKNUM    INT           NULL,
  REALSTOCKMONEY  DECIMAL(18,2) NULL,
  WAXNUM          INT           NULL,
  WAXMONEY        DECIMAL(18,2) NULL,
  SDATE           VARCHAR(30)   NULL,
  GHID            VARCHAR(20)   NULL,
  STORAGEHOUSE_ID INT           NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_PRODUCT_STORAGE_RLIST (	-- the report tables made
  REPORT_NAME     VARCHAR(64) NOT NULL,
  SDATE           VARCHAR(19) NOT NULL,		-- 'yyyy-MM-dd HH:mm:ss'
  STORAGEHOUSE_ID INT         NOT NULL,
  GHID            VARCHAR(20) NULL
) DEFAULT CHARSET=utf8mb4;

/* ---------------------------------------------------------------- cases / customers */
CREATE TABLE IF NOT EXISTS CRM_CASE2 (			-- 工单 (orders); the form fields are the CRM_CASE_DES rows
  CASEID       VARCHAR(32)   NOT NULL PRIMARY KEY,
  CASETYPE     INT           NULL,
  CASENAME     VARCHAR(200)  NULL,
  STATUS       INT           NULL,			-- e_Status_case
  USERID       VARCHAR(32)   NULL,
  UNAME        VARCHAR(100)  NULL,
  PERSON       VARCHAR(100)  NULL,
  TEL          VARCHAR(50)   NULL,
  MOBILE       VARCHAR(50)   NULL,
  CALLER       VARCHAR(50)   NULL,
  FAX          VARCHAR(50)   NULL,
  EMAIL        VARCHAR(100)  NULL,
  PROV         VARCHAR(50)   NULL,
  CITY         VARCHAR(50)   NULL,
  ADDRESS      VARCHAR(300)  NULL,
  ZIP          VARCHAR(10)   NULL,
  SDATE        VARCHAR(10)   NULL,
  STIME        VARCHAR(8)    NULL,
  EDATE        VARCHAR(10)   NULL,
  BDATE        VARCHAR(10)   NULL,
  FIRST_DATE   VARCHAR(30)   NULL,
  LAST_DATE    VARCHAR(30)   NULL,
  LAST_CO_DATE VARCHAR(30)   NULL,
  CLOSE_DATE   VARCHAR(30)   NULL,
  CLOSE_GHID   VARCHAR(20)   NULL,
  CALLB_CNT    INT           NULL DEFAULT 0,
  CALLIN_CNT   INT           NULL DEFAULT 0,
  SHOW_FLAG    INT           NULL DEFAULT 0,
  GHID         VARCHAR(20)   NULL,
  CURRENTGHID  VARCHAR(20)   NULL,
  GHID_SALES   VARCHAR(20)   NULL,
  SH_PERSON    VARCHAR(20)   NULL,
  GHID_SEND    VARCHAR(20)   NULL,
  DELIVERTYPE  INT           NULL,
  PAYMENTTYPE  VARCHAR(50)   NULL,
  PREMONEY     DECIMAL(18,2) NULL,
  VIPTYPE      INT           NULL DEFAULT 0,
  DISCOUNT     DECIMAL(10,4) NULL,
  FEE_EXTRA    DECIMAL(18,2) NULL,
  COUNTS       INT           NULL,
  PRICE_TOTAL  DECIMAL(18,2) NULL,
  POINT_CASE   DECIMAL(18,2) NULL DEFAULT 0,
  PRODUCT_ID   INT           NULL,
  HOWKNOW      VARCHAR(32)   NULL,			-- CRM_TV_AD_INFO.AD_ID
  EC_NUM       VARCHAR(50)   NULL,
  MEMO         VARCHAR(500)  NULL,
  KEY IX_CASE_STATUS (STATUS)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_CASE_ORDER_DETAIL (	-- 订单变动: CTYPE 0 新增 1 增加 2 减少
  CASEID       VARCHAR(32)   NOT NULL,
  FLOW_ID      VARCHAR(32)   NULL,
  PRODUCT_ID   INT           NULL,
  PRODUCT_NAME VARCHAR(200)  NULL,
  COUNTS       INT           NULL,
  PRICE_REAL   DECIMAL(18,2) NULL,
  PRICE_TOTAL  DECIMAL(18,2) NULL,
  CTYPE        INT           NULL,
  KEY IX_COD_CASE (CASEID)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_CALLBACK_TASK (		-- 回访任务
  AUTOID     BIGINT       NOT NULL AUTO_INCREMENT PRIMARY KEY,
  FROM_TYPE  INT          NULL,
  CASETYPE   INT          NULL,
  TABLE_NAME VARCHAR(64)  NULL,
  TABLE_KEY  VARCHAR(64)  NULL,
  USERID     VARCHAR(32)  NULL,
  CASEID     VARCHAR(32)  NULL,
  TEL        VARCHAR(50)  NULL,
  STATUS     INT          NULL,
  CALLB_CNT  INT          NULL DEFAULT 0,
  SOLUTION   VARCHAR(200) NULL,
  GHID       VARCHAR(20)  NULL,
  SDATE      VARCHAR(30)  NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_CUSTOMER (
  USERID      VARCHAR(32)   NOT NULL PRIMARY KEY,
  UNAME       VARCHAR(100)  NULL,
  PERSON      VARCHAR(100)  NULL,
  TEL         VARCHAR(50)   NULL,
  MOBILE      VARCHAR(50)   NULL,
  PROV        VARCHAR(50)   NULL,
  CITY        VARCHAR(50)   NULL,
  ADDRESS     VARCHAR(300)  NULL,
  ZIP         VARCHAR(10)   NULL,
  VIPTYPE     INT           NULL DEFAULT 0,
  TOTAL_POINT DECIMAL(18,2) NULL DEFAULT 0,
  KEY IX_CUST_TEL (TEL)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_CUSTOMER_TELNO (
  TEL    VARCHAR(50)  NOT NULL,
  USERID VARCHAR(32)  NOT NULL,
  UNAME  VARCHAR(100) NULL,
  UTYPE  INT          NULL,
  KEY IX_TELNO_TEL (TEL)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CRM_OP_HIST (		-- 操作记录 (fun_CRM.addnew_op_hist)
  AUTOID     BIGINT       NOT NULL AUTO_INCREMENT PRIMARY KEY,
  GHID       VARCHAR(20)  NULL,
  OP_TYPE    INT          NULL,
  OP_TITLE   VARCHAR(100) NULL,
  OP_CONTENT VARCHAR(1000) NULL,
  OP_PARAMS  VARCHAR(200) NULL,			-- TABLE=<table>;KEY=<key>
  SDATE      VARCHAR(30)  NULL
) DEFAULT CHARSET=utf8mb4;

/* ---------------------------------------------------------------- agents (conn_quanolia / conn_callthink point here too) */
CREATE TABLE IF NOT EXISTS CTS_OPIDK (
  GHID       VARCHAR(20)  NOT NULL PRIMARY KEY,
  LOGIN_NAME VARCHAR(50)  NULL,
  REAL_NAME  VARCHAR(50)  NULL,
  ROLES      INT          NULL,
  MEMO       VARCHAR(200) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CTS_OPIDK_ROLES (
  ROLES INT         NOT NULL PRIMARY KEY,
  RNAME VARCHAR(50) NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CTS_OPGROUP (
  GROUPS VARCHAR(20) NOT NULL PRIMARY KEY,
  GNAME  VARCHAR(50) NULL,
  UTYPE  INT         NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS CTS_OPGP_MEMBER (
  GHID   VARCHAR(20) NOT NULL,
  GROUPS VARCHAR(20) NOT NULL,
  PRIMARY KEY (GHID, GROUPS)
) DEFAULT CHARSET=utf8mb4;

/* ---------------------------------------------------------------- what SQL Server has and MariaDB lacks */
-- LEN(): trailing blanks do not count; NULL gives NULL
DROP FUNCTION IF EXISTS LEN;
DROP FUNCTION IF EXISTS COL_LENGTH;
DELIMITER //
CREATE FUNCTION LEN(s LONGTEXT) RETURNS INT DETERMINISTIC
  RETURN CHAR_LENGTH(RTRIM(s)) //
-- COL_LENGTH('table','column'): NULL when the column does not exist
CREATE FUNCTION COL_LENGTH(p_table VARCHAR(128), p_col VARCHAR(128)) RETURNS INT READS SQL DATA
  RETURN (SELECT COALESCE(CHARACTER_OCTET_LENGTH, NUMERIC_PRECISION, 8) FROM information_schema.COLUMNS
           WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = p_table AND COLUMN_NAME = p_col LIMIT 1) //
DELIMITER ;

-- The code also writes crm_config and crm_customer in lower case. Table names are case-sensitive here
-- (lower_case_table_names=0, which cannot be changed once the server is set up), so the lower-case
-- names are views of the tables: simple views, which MariaDB also updates.
CREATE OR REPLACE VIEW crm_config AS SELECT * FROM CRM_CONFIG;
CREATE OR REPLACE VIEW crm_customer AS SELECT * FROM CRM_CUSTOMER;

/* ---------------------------------------------------------------- lookup rows */
INSERT IGNORE INTO CRM_DIRECT_COMMON (FLD_NAME, FLD_INDEX, FLD_VALUE) VALUES
  ('STORE_HOUSE', 1, '总仓库'), ('STORE_HOUSE', 2, '分仓库'),
  ('PRODUCT_CLASS', 1, '家用电器'), ('PRODUCT_CLASS', 2, '数码产品'), ('PRODUCT_CLASS', 3, '办公用品'),
  ('VIPTYPE', 1, '普通会员'), ('VIPTYPE', 2, '银卡会员'), ('VIPTYPE', 3, '金卡会员');

INSERT IGNORE INTO CRM_CASE_STATUS (STATUS_ID, STATUS_NAME) VALUES
  (0, '保存'), (1, '初接'), (9, '回访'), (10, '已签订'), (11, '稽核通过'), (12, '财审通过'), (15, '已发货'),
  (16, '配送客户确认中'), (18, '配送完成'), (20, '客户拒签'), (21, '客服不通过'), (29, '退货'),
  (30, '配送户未找到'), (100, '已关闭');

INSERT IGNORE INTO CRM_CONFIG (VARNAME, VARVALUE) VALUES
  ('TVS_FEE_EXTRA', '10'), ('TVS_POINT_RATE', '1'), ('TVS_DISCOUNT', '1'),
  ('VIPDISCOUNT1', '0.95'), ('VIPDISCOUNT2', '0.9'), ('VIPDISCOUNT3', '0.85'),
  ('VIPSTARTPOINT1', '0'), ('VIPSTARTPOINT2', '1000'), ('VIPSTARTPOINT3', '5000');

INSERT IGNORE INTO CRM_CASE_DES (FLD_VALUE, FLD_NAME, FLD_VLEVELS, FLD_GP_DISP_ORDER, FLD_WIDTH, FLD_CBO, FLD_CBO_LIST, FLD_RDONLY, FLD_DEFAULT, FLD_FORMAT) VALUES
  ('CASEID',      '订单编号', 3,  1, 20, 0,  NULL, 1, NULL, NULL),
  ('CASENAME',    '订单名称', 3,  2, 20, 0,  NULL, 0, NULL, NULL),
  ('CASETYPE',    '订单类型', 1,  3, 10, 0,  NULL, 1, NULL, 'int'),
  ('STATUS',      '状态',     1,  4, 10, 0,  NULL, 1, NULL, 'int'),
  ('USERID',      '客户编号', 1,  5, 20, 0,  NULL, 1, NULL, NULL),
  ('UNAME',       '客户名称', 3,  6, 20, 11, 'NAME=客户列表;TABLE=CRM_CUSTOMER;SQL=SELECT USERID,UNAME,ADDRESS,ZIP FROM CRM_CUSTOMER', 0, NULL, NULL),
  ('PERSON',      '联系人',   3,  7, 20, 0,  NULL, 0, NULL, NULL),
  ('TEL',         '联系电话', 1,  8, 20, 0,  NULL, 0, NULL, NULL),
  ('MOBILE',      '手机',     1,  9, 20, 0,  NULL, 0, NULL, NULL),
  ('CALLER',      '来电号码', 1, 10, 20, 0,  NULL, 1, NULL, NULL),
  ('PROV',        '省份',     1, 11, 10, 0,  NULL, 0, NULL, NULL),
  ('CITY',        '城市',     1, 12, 10, 0,  NULL, 0, NULL, NULL),
  ('ADDRESS',     '详细地址', 3, 13, 60, 0,  NULL, 0, NULL, NULL),
  ('ZIP',         '邮编',     1, 14, 10, 0,  NULL, 0, NULL, NULL),
  ('DELIVERTYPE', '提取方式', 1, 15, 10, 1,  '配送,自提', 0, '0', NULL),
  ('GHID_SEND',   '配送公司', 1, 16, 20, 1,  'SELECT DEPT_ID AS GHID_SEND,DEPT_NAME FROM CRM_PRODUCT_DELIVER_DEPT', 0, NULL, 'varchar'),
  ('PAYMENTTYPE', '付款方式', 1, 17, 10, 1,  '货到付款,银行汇款,邮局汇款', 0, NULL, 'varchar'),
  ('PREMONEY',    '预付款',   1, 18, 10, 0,  NULL, 0, '0', 'decimal'),
  ('VIPTYPE',     '会员类别', 1, 19, 10, 1,  'SELECT FLD_INDEX AS VIPTYPE,FLD_VALUE FROM CRM_DIRECT_COMMON WHERE FLD_NAME=''VIPTYPE''', 0, NULL, NULL),
  ('DISCOUNT',    '折扣',     1, 20, 10, 0,  NULL, 0, '1', 'decimal'),
  ('FEE_EXTRA',   '附加费',   3, 21, 10, 0,  NULL, 0, '0', 'decimal'),
  ('COUNTS',      '数量',     3, 22, 10, 0,  NULL, 1, '0', 'int'),
  ('PRICE_TOTAL', '总金额',   3, 23, 10, 0,  NULL, 1, '0', 'decimal'),
  ('POINT_CASE',  '订单积分', 1, 24, 10, 0,  NULL, 1, '0', 'decimal'),
  ('HOWKNOW',     '广告来源', 1, 25, 20, 1,  'SELECT AD_ID AS HOWKNOW,AD_NAME FROM CRM_TV_AD_INFO', 0, NULL, 'varchar'),
  ('SDATE',       '日期',     3, 26, 10, 0,  NULL, 1, NULL, NULL),
  ('STIME',       '时间',     1, 27, 10, 0,  NULL, 1, NULL, NULL),
  ('GHID',        '工号',     3, 28, 10, 0,  NULL, 1, NULL, NULL),
  ('CURRENTGHID', '当前工号', 1, 29, 10, 0,  NULL, 1, NULL, NULL),
  ('GHID_SALES',  '销售工号', 1, 30, 10, 0,  NULL, 1, NULL, NULL),
  ('MEMO',        '备注',     3, 31, 60, 0,  NULL, 0, NULL, NULL),
  ('SH_PERSON',   '审核人',   1, 32, 10, 0,  NULL, 1, NULL, NULL);

INSERT IGNORE INTO CRM_PRODUCT_PROVIDER (PROVIDER_ID, PROVIDER_NAME) VALUES ('1001', '本地供应商');
INSERT IGNORE INTO CRM_PRODUCT_DELIVER_DEPT (DEPT_ID, DEPT_NAME, PERSON) VALUES ('01', '同城快递', '王经理');
INSERT IGNORE INTO CRM_TV_AD_INFO (AD_ID, AD_NAME) VALUES ('01', '电视广告');

INSERT IGNORE INTO CTS_OPIDK_ROLES (ROLES, RNAME) VALUES (1, '坐席'), (16, '库房管理组');
INSERT IGNORE INTO CTS_OPGROUP (GROUPS, GNAME, UTYPE) VALUES ('01', '库房组', 1), ('02', '销售组', 1);
INSERT IGNORE INTO CTS_OPIDK (GHID, LOGIN_NAME, REAL_NAME, ROLES) VALUES ('8001', 'kf8001', '库管员', 16), ('8002', 'xs8002', '销售员', 1);
INSERT IGNORE INTO CTS_OPGP_MEMBER (GHID, GROUPS) VALUES ('8001', '01'), ('8002', '02');
