-- 示例知识库与数据：example 在新建数据库时执行，{files} 换成示例文件所在的文件夹

INSERT INTO knowTree (treeName, comment) VALUES ('商品分类树', '商品的分类');
INSERT INTO knowTree (treeName, comment) VALUES ('厂商知识树', '手机厂商及其产品');
INSERT INTO knowTree (treeName, comment) VALUES ('传输技术', '支撑知识树：传输技术');
INSERT INTO knowTree (treeName, comment) VALUES ('旅游时间', '旅游的天数');

INSERT INTO knowNode (treeName, serial, name) VALUES ('商品分类树', '01', '手机');
INSERT INTO knowNode (treeName, serial, name) VALUES ('商品分类树', '0101', '智能手机');
INSERT INTO knowNode (treeName, serial, name) VALUES ('商品分类树', '0102', '拍照手机');
INSERT INTO knowNode (treeName, serial, name) VALUES ('厂商知识树', '01', '诺基亚');
INSERT INTO knowNode (treeName, serial, name) VALUES ('厂商知识树', '0101', '诺基亚6300');
INSERT INTO knowNode (treeName, serial, name) VALUES ('厂商知识树', '0102', '诺基亚3250');
INSERT INTO knowNode (treeName, serial, name) VALUES ('厂商知识树', '02', '摩托罗拉');
INSERT INTO knowNode (treeName, serial, name) VALUES ('厂商知识树', '0201', '摩托罗拉1200');
INSERT INTO knowNode (treeName, serial, name) VALUES ('传输技术', '01', '无线');
INSERT INTO knowNode (treeName, serial, name) VALUES ('传输技术', '0101', '蓝牙');
INSERT INTO knowNode (treeName, serial, name) VALUES ('传输技术', '0102', '红外');
INSERT INTO knowNode (treeName, serial, name) VALUES ('传输技术', '02', '网络');
INSERT INTO knowNode (treeName, serial, name) VALUES ('传输技术', '0201', 'TCP/IP');
INSERT INTO knowNode (treeName, serial, name) VALUES ('旅游时间', '01', '短途');
INSERT INTO knowNode (treeName, serial, name) VALUES ('旅游时间', '02', '长途');

INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('手机', '手机', 1, 1);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('移动电话', '手机', 0, 1);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('智能手机', NULL, 0, 0);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('诺基亚', NULL, 0, 0);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('摩托罗拉', NULL, 0, 0);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('音乐', NULL, 0, 0);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('拍照', NULL, 0, 0);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('蓝牙', NULL, 0, 0);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('TCP/IP', NULL, 0, 0);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('型号', NULL, 0, 0);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('颜色', NULL, 0, 0);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('黑色', NULL, 0, 0);
INSERT INTO concept (concName, thesaurus, isMain, isSynon) VALUES ('拍照手机', NULL, 0, 0);

INSERT INTO assoc (concName, treeName, serial) VALUES ('手机', '商品分类树', '01');
INSERT INTO assoc (concName, treeName, serial) VALUES ('智能手机', '商品分类树', '0101');
INSERT INTO assoc (concName, treeName, serial) VALUES ('拍照手机', '商品分类树', '0102');
INSERT INTO assoc (concName, treeName, serial) VALUES ('诺基亚', '厂商知识树', '01');
INSERT INTO assoc (concName, treeName, serial) VALUES ('摩托罗拉', '厂商知识树', '02');

-- 概念的属性：拍照 用于 拍照手机
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES (NULL, NULL, '拍照', '用于', '拍照手机');
-- 知识节点的属性
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0101', NULL, '型号', '6300');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0101', NULL, '价格_1', '1500');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0101', NULL, '颜色', '黑色');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0101', NULL, '传输技术', '蓝牙');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0102', NULL, '型号', '3250');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0102', NULL, '价格_1', '2800');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0102', NULL, '颜色', '白色');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0102', NULL, '传输技术', '蓝牙,TCP/IP');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0201', NULL, '型号', '1200');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0201', NULL, '价格_1', '2200');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0201', NULL, '颜色', '黑色');
INSERT INTO attribute (treeName, serial, concName, attrName, attrValue) VALUES ('厂商知识树', '0201', NULL, '传输技术', '红外');

INSERT INTO emptyWord (word) VALUES ('的');
INSERT INTO emptyWord (word) VALUES ('我');
INSERT INTO emptyWord (word) VALUES ('要');

INSERT INTO tourDays (days, nodeSerial) VALUES (1, '01');
INSERT INTO tourDays (days, nodeSerial) VALUES (2, '01');
INSERT INTO tourDays (days, nodeSerial) VALUES (3, '01');
INSERT INTO tourDays (days, nodeSerial) VALUES (7, '02');

INSERT INTO mobile (dataId, code, brand, typeCode, netType, wlzs, bodyColor, bodySize, weight, maxStandTime, maxTalkTime, memSize, ringType, bIntelligent, jiegou, price, dealer, knowTreeName, knowNodeName, knowNodeSerial)
  VALUES (1, '6300', '诺基亚', 'GSM', 'GSM', 'GSM900/1800', '黑色', '106x43x11mm', '91克', '348小时', '210分钟', '7.8MB', '64和弦', '否', '直板', '1500', '国美', '厂商知识树', '诺基亚6300', '0101');
INSERT INTO mobile (dataId, code, brand, typeCode, netType, wlzs, bodyColor, bodySize, weight, maxStandTime, maxTalkTime, memSize, ringType, bIntelligent, jiegou, price, dealer, knowTreeName, knowNodeName, knowNodeSerial)
  VALUES (2, '3250', '诺基亚', 'GSM', 'GSM', 'GSM900/1800/1900', '白色', '104x50x18mm', '115克', '245小时', '180分钟', '10MB', 'MP3', '是', '旋转', '2800', '苏宁', '厂商知识树', '诺基亚3250', '0102');
INSERT INTO mobile (dataId, code, brand, typeCode, netType, wlzs, bodyColor, bodySize, weight, maxStandTime, maxTalkTime, memSize, ringType, bIntelligent, jiegou, price, dealer, knowTreeName, knowNodeName, knowNodeSerial)
  VALUES (3, '1200', '摩托罗拉', 'GSM', 'GSM', 'GSM900/1800', '黑色', '108x55x20mm', '160克', '200小时', '300分钟', '40MB', 'MP3', '是', '翻盖', '2200', '国美', '厂商知识树', '摩托罗拉1200', '0201');
INSERT INTO mobileVideo (videoId, embedHTML) VALUES (1, '<embed src="6300.swf">');
INSERT INTO mobilePage (pageId, abstract) VALUES (1, '诺基亚6300介绍');

INSERT INTO fileInfos (fileId, fileTitle, fileFrom, fileDate, fileUrl, fileContent, fileExt, fileType, fileIndexed)
  VALUES (1, '诺基亚6300评测', '{files}/nokia6300.txt', '2006-05-01 10:00:00', 'http://localhost/nokia6300.txt', NULL, '.txt', 0, '0');
INSERT INTO fileInfos (fileId, fileTitle, fileFrom, fileDate, fileUrl, fileContent, fileExt, fileType, fileIndexed)
  VALUES (2, '摩托罗拉1200上市', '{files}/moto1200.html', '2006-06-12 09:30:00', 'http://localhost/moto1200.html', NULL, '.html', 0, '0');
INSERT INTO fileInfos (fileId, fileTitle, fileFrom, fileDate, fileUrl, fileContent, fileExt, fileType, fileIndexed)
  VALUES (3, '智能手机市场报告', 'web', '2006-07-20 14:00:00', 'http://localhost/report', '今年智能手机销量增长很快，移动电话用户喜欢拍照和音乐。', '', 1, '0');
INSERT INTO fileInfos (fileId, fileTitle, fileFrom, fileDate, fileUrl, fileContent, fileExt, fileType, fileIndexed)
  VALUES (4, '摩托罗拉新品', '{files}/moto1200.html', '2006-08-02 16:45:00', 'http://localhost/moto', '摩托罗拉发布新款手机，音乐播放时间长。', '', 2, '0');
