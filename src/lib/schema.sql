-- Tables that clsUtil_MSSQL writes and reads. Run this once on the SQL Server database that the
-- connection string names.

CREATE TABLE TM_PARTS (
    ROWID int IDENTITY(1,1) PRIMARY KEY,
    PARTID nvarchar(255), MODEL nvarchar(255), MODEL_CODE nvarchar(255), PART_NAME nvarchar(255),
    CUST_PART_NAME nvarchar(255), PART_NUM nvarchar(255), CUST_PART_NUM nvarchar(255),
    QPACK int, CTIME int, DRYTIME int, WETTIME int, QRLEN int, CUSTOMERID nvarchar(255), ENABLE nvarchar(255),
    CREATEBY nvarchar(255), CREATEDATE nvarchar(255), CREATETIME nvarchar(255),
    EDITBY nvarchar(255), EDITDATE nvarchar(255), EDITTIME nvarchar(255),
    REMARK1 nvarchar(255), REMARK2 nvarchar(255), REMARK3 int, REMARK4 int, REMARK5 nvarchar(max),
    NUMBER1 int, NUMBER2 int, SIDE nvarchar(255), TYPE nvarchar(255), WET_TYPE nvarchar(255)
);

CREATE TABLE TM_PARTS_FILES (
    MPROWID int, PART_NUM nvarchar(255), FILE1 varbinary(max), FILE2 varbinary(max)
);

CREATE TABLE TM_SETTING (
    ROWID int IDENTITY(1,1) PRIMARY KEY,
    ModelNameX int, ModelNameY int, ModelNameFS int, CustomerNameX int, CustomerNameY int, CustomerNameFS int,
    CustomerCodeX int, CustomerCodeY int, CustomerCodeFS int, QtyX int, QtyY int, QtyFS int,
    UserNameX int, UserNameY int, UserNameFS int, SerialNoX int, SerialNoY int, SerialNoFS int,
    PartNoX int, PartNoY int, PartNoFS int, CustomerPartNoX int, CustomerPartNoY int, CustomerPartNoFS int,
    LocationX int, LocationY int, LocationFS int, SIDEX int, SIDEY int, SIDEFS int,
    DateX int, DateY int, DateFS int, TimeX int, TimeY int, TimeFS int,
    QRX int, QRY int, QRFS int, DetailX int, DetailY int, DetailFS int,
    EDITBY nvarchar(255), EDITDATE nvarchar(255), EDITTIME nvarchar(255)
);

CREATE TABLE TM_SETTING_PLC (
    IP nvarchar(255), Port nvarchar(255), TUse bit, CSPUse bit, CDUse bit,
    EDITBY nvarchar(255), EDITDATE nvarchar(255), EDITTIME nvarchar(255), ProcessNo nvarchar(255), ReInputUse bit
);

CREATE TABLE TM_USER (
    USERID nvarchar(255), NAME nvarchar(255), PASSWORD nvarchar(255), PERMISSION nvarchar(255), ENABLE nvarchar(255),
    CREATEDATE nvarchar(255), CREATETIME nvarchar(255), EDITDATE nvarchar(255), EDITTIME nvarchar(255)
);

CREATE TABLE TM_CUSTOMER (
    ROWID int IDENTITY(1,1) PRIMARY KEY,
    CUSTOMERID nvarchar(255), CUSTOMER nvarchar(255), ENABLE nvarchar(255),
    CREATEBY nvarchar(255), CREATEDATE nvarchar(255), CREATETIME nvarchar(255),
    EDITBY nvarchar(255), EDITDATE nvarchar(255), EDITTIME nvarchar(255)
);

CREATE TABLE date_holiday (
    id int IDENTITY(1,1) PRIMARY KEY,
    holiday_on datetime
);

CREATE TABLE TT_KANBAN_H (
    KBHROWID int IDENTITY(1,1) PRIMARY KEY,
    PART_NUM nvarchar(255), PART_NAME nvarchar(255), MODEL nvarchar(255), MODEL_CODE nvarchar(255), PART_ID nvarchar(255),
    CUST_ID nvarchar(255), CUST_PART_NUM nvarchar(255), CUST_PART_ID nvarchar(255), CUST_PART_NAME nvarchar(255),
    DESCRIPTION nvarchar(max), FRMLOCCODE nvarchar(255), CURLOCCODE nvarchar(255), NXTLOCCODE nvarchar(255),
    SHELF_NUM nvarchar(255), QPACK int, UNIT nvarchar(255), SERIAL nvarchar(255), QRKANBAN nvarchar(max),
    FRMSERIAL nvarchar(255), FRMQRKANBAN nvarchar(255), KANBANTYPE nvarchar(255),
    PRINTBY nvarchar(255), PRINTDATE nvarchar(255), PRINTTIME nvarchar(255), ENABLE nvarchar(255),
    CREATEBY nvarchar(255), CREATEDATE nvarchar(255), CREATETIME nvarchar(255),
    EDITBY nvarchar(255), EDITDATE nvarchar(255), EDITTIME nvarchar(255),
    REMARK1 nvarchar(255), REMARK2 nvarchar(255), REMARK3 nvarchar(255), REMARK4 nvarchar(max), REMARK5 nvarchar(max),
    NUMBER1 int, NUMBER2 int
);

CREATE TABLE TT_KANBAN_L (
    KBLROWID int IDENTITY(1,1) PRIMARY KEY,
    KBHROWID int, PART_NUM nvarchar(255), PART_NAME nvarchar(255), MODEL nvarchar(255), MODEL_CODE nvarchar(255),
    PART_ID nvarchar(255), DESCRIPTION nvarchar(max), SERIAL nvarchar(255), QRSERIAL nvarchar(255),
    DRYTIME bigint, EXPIREDATE nvarchar(255), ENABLE nvarchar(255),
    CREATEBY nvarchar(255), CREATEDATE nvarchar(255), CREATETIME nvarchar(255),
    EDITBY nvarchar(255), EDITDATE nvarchar(255), EDITTIME nvarchar(255),
    REMARK1 nvarchar(255), REMARK2 nvarchar(255), REMARK3 nvarchar(255), REMARK4 nvarchar(max), REMARK5 nvarchar(max),
    NUMBER1 int, NUMBER2 int
);

CREATE TABLE TB_HISTORY_LOG (
    MASTERTEXT nvarchar(max), PART_NUM nvarchar(255), PART_ID nvarchar(255), CUST_PART_NUM nvarchar(255),
    PART_NAME nvarchar(255), QPACK int, WEIGHT int, UNIT nvarchar(255), STARTDATE nvarchar(255), ENDDATE nvarchar(255),
    DIFF float, CREATEBY nvarchar(255), CREATEDATE nvarchar(255), CREATETIME nvarchar(255), STATUS nvarchar(255),
    LOGMSG nvarchar(max), LOGSTAGE nvarchar(255), COMNAME nvarchar(255), REMARK nvarchar(max), PART_SERIAL nvarchar(255)
);
