-- 经纬度数据库的三张表（KML转换类 的 kmlpointtoaccess / kmllinetoaccess / kmllinearringtoaccess 写入）
CREATE TABLE 经纬度数据(序号 INTEGER, 名称 TEXT, 经度 TEXT, 纬度 TEXT, 高程 TEXT, 描述文本 TEXT);
CREATE TABLE 线数据(线名称 TEXT, 坐标集 TEXT, 描述文本 TEXT);
CREATE TABLE 面数据(面名称 TEXT, 坐标集 TEXT, 描述文本 TEXT);
