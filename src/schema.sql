-- CYREZO 的数据表
-- fileInfos 的列序即索引器按序号读取的次序
CREATE TABLE fileInfos (
  fileId INT PRIMARY KEY,
  fileTitle NVARCHAR(200),
  fileFrom NVARCHAR(400),
  fileDate DATETIME,
  fileUrl NVARCHAR(400),
  fileContent NTEXT,
  fileExt NVARCHAR(10),
  fileType INT,
  fileIndexed CHAR(1) DEFAULT '0',
  treeName NVARCHAR(50),
  nodeSer NVARCHAR(50),
  fWeight FLOAT
);

CREATE TABLE mobile (
  dataId INT PRIMARY KEY,
  code NVARCHAR(50),
  brand NVARCHAR(50),
  typeCode NVARCHAR(50),
  netType NVARCHAR(50),
  wlzs NVARCHAR(50),
  frequencySpan NVARCHAR(50),
  bodyColor NVARCHAR(50),
  bodySize NVARCHAR(50),
  faceType NVARCHAR(50),
  weight NVARCHAR(50),
  maxStandTime NVARCHAR(50),
  maxTalkTime NVARCHAR(50),
  antenaType NVARCHAR(50),
  standardEquip NVARCHAR(200),
  battleType NVARCHAR(50),
  memSize NVARCHAR(50),
  ringType NVARCHAR(50),
  toMarketTime NVARCHAR(50),
  afterServiceType NVARCHAR(50),
  price NVARCHAR(50),
  priceTime NVARCHAR(50),
  dealer NVARCHAR(100),
  bIntelligent NVARCHAR(10),
  jiegou NVARCHAR(50),
  isIndex CHAR(1),
  knowTreeName NVARCHAR(50),
  knowNodeName NVARCHAR(50),
  knowNodeSerial NVARCHAR(50)
);

CREATE TABLE mobileVideo (
  videoId INT PRIMARY KEY,
  embedHTML NTEXT
);

CREATE TABLE mobilePage (
  pageId INT PRIMARY KEY,
  abstract NTEXT
);

CREATE TABLE emptyWord (
  word NVARCHAR(50) PRIMARY KEY
);

CREATE TABLE tourDays (
  days INT PRIMARY KEY,
  nodeSerial NVARCHAR(50)
);
