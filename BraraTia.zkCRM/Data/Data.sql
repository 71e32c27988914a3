-- zkCRM database (SQLite dialect). The build makes Data/Data.mdb from this file when it is missing.
-- Types as the OleDb stand-in hands them on: INTEGER PRIMARY KEY = AutoNumber, INT = Long, SMALLINT = Integer,
-- BIT = Yes/No (0/1), DATETIME = Date/Time (ISO text), CURRENCY = Currency, DOUBLE = Double, VARCHAR/TEXT = Text/Memo, BLOB = OLE Object.
CREATE TABLE System_Settings (Name VARCHAR(50) NOT NULL PRIMARY KEY, CurrentValue VARCHAR(255), DefaultValue VARCHAR(255));
CREATE TABLE System_TypeTables (Name VARCHAR(50) NOT NULL PRIMARY KEY, Caption VARCHAR(50));
CREATE TABLE Customer_Type (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name VARCHAR(50) NOT NULL, ParentId INT NOT NULL DEFAULT 0);
CREATE TABLE Customer_OriginType (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name VARCHAR(50) NOT NULL, ParentId INT NOT NULL DEFAULT 0);
CREATE TABLE Customer_AreaType (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name VARCHAR(50) NOT NULL, ParentId INT NOT NULL DEFAULT 0);
CREATE TABLE Sales_Product_Type (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name VARCHAR(50) NOT NULL, ParentId INT NOT NULL DEFAULT 0);
CREATE TABLE System_CustomFields (Id INTEGER PRIMARY KEY AUTOINCREMENT, TableName VARCHAR(50) NOT NULL, Name VARCHAR(50) NOT NULL,
  Caption VARCHAR(50), Type SMALLINT NOT NULL DEFAULT 1, Arg TEXT, Enabled BIT NOT NULL DEFAULT 0);
CREATE TABLE System_GridLayout (Id INTEGER PRIMARY KEY AUTOINCREMENT, Type INT NOT NULL, Name VARCHAR(50) NOT NULL,
  LayoutFile VARCHAR(255), Selected BIT NOT NULL DEFAULT 0, CreateDate DATETIME DEFAULT (datetime('now','localtime')));
CREATE TABLE System_Trigger (Id INTEGER PRIMARY KEY AUTOINCREMENT, TriggerTable VARCHAR(50), TriggerId INT, RecordId INT);
CREATE TABLE Customer_List (Id INTEGER PRIMARY KEY AUTOINCREMENT, Title VARCHAR(50), Name VARCHAR(100), Alpha VARCHAR(10),
  Mobile VARCHAR(50), Tel VARCHAR(50), Fax VARCHAR(50), Email VARCHAR(100), Web VARCHAR(100), PostalCode VARCHAR(20),
  Address VARCHAR(255), Description TEXT, Type INT NOT NULL DEFAULT 0, OriginType INT NOT NULL DEFAULT 0,
  AreaType INT NOT NULL DEFAULT 0, Rank INT NOT NULL DEFAULT 0, FullText TEXT,
  CreateDate DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  TotalSalesPrice CURRENCY NOT NULL DEFAULT 0, TotalSalesPrice2 CURRENCY NOT NULL DEFAULT 0, LastOrderDate DATETIME, Photo BLOB,
  CustomField1 VARCHAR(255), CustomField2 VARCHAR(255), CustomField3 VARCHAR(255), CustomField4 VARCHAR(255), CustomField5 VARCHAR(255),
  CustomField6 VARCHAR(255), CustomField7 VARCHAR(255), CustomField8 VARCHAR(255), CustomField9 VARCHAR(255), CustomField10 VARCHAR(255));
CREATE TABLE Customer_MemoDay (Id INTEGER PRIMARY KEY AUTOINCREMENT, CustomerId INT NOT NULL, MemoDate DATETIME);
CREATE TABLE Customer_Action (Id INTEGER PRIMARY KEY AUTOINCREMENT, CustomerId INT NOT NULL, Subject VARCHAR(255), Description TEXT,
  StartDate DATETIME, EndDate DATETIME);
CREATE TABLE Sales_Product_List (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name VARCHAR(100), Type INT NOT NULL DEFAULT 0, Unit VARCHAR(20),
  SalesPrice CURRENCY NOT NULL DEFAULT 0, StockPrice CURRENCY NOT NULL DEFAULT 0, Amount DOUBLE NOT NULL DEFAULT 0,
  SalesAmount DOUBLE NOT NULL DEFAULT 0, Description TEXT,
  CustomField1 VARCHAR(255), CustomField2 VARCHAR(255), CustomField3 VARCHAR(255), CustomField4 VARCHAR(255), CustomField5 VARCHAR(255),
  CustomField6 VARCHAR(255), CustomField7 VARCHAR(255), CustomField8 VARCHAR(255), CustomField9 VARCHAR(255), CustomField10 VARCHAR(255));
CREATE TABLE Sales_Order_List (Id INTEGER PRIMARY KEY AUTOINCREMENT, Title VARCHAR(50), CustomerId INT NOT NULL,
  OrderDate DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  SalesPrice CURRENCY NOT NULL DEFAULT 0, SalesPrice2 CURRENCY NOT NULL DEFAULT 0);
CREATE TABLE Sales_Order_Product (Id INTEGER PRIMARY KEY AUTOINCREMENT, OrderId INT NOT NULL, ProductId INT NOT NULL,
  Amount DOUBLE NOT NULL DEFAULT 0, SalesPrice CURRENCY NOT NULL DEFAULT 0, Cost CURRENCY NOT NULL DEFAULT 0,
  SalesPrice2 CURRENCY NOT NULL DEFAULT 0, Description VARCHAR(255));
CREATE TABLE Sales_Product_Stock (Id INTEGER PRIMARY KEY AUTOINCREMENT, ProductId INT NOT NULL, CustomerId INT, Type VARCHAR(20),
  Amount DOUBLE, StockDate DATETIME, Description VARCHAR(255), CurrentAmount DOUBLE);
CREATE TABLE Sales_Product_Stock_Alert (Id INTEGER PRIMARY KEY AUTOINCREMENT, ProductId INT NOT NULL, Amount DOUBLE NOT NULL DEFAULT 0,
  Enabled BIT NOT NULL DEFAULT 1);

CREATE VIEW Customer_List_View AS SELECT c.*, t.Name AS TypeName, o.Name AS OriginTypeName, a.Name AS AreaTypeName
  FROM Customer_List c LEFT JOIN Customer_Type t ON t.Id=c.Type LEFT JOIN Customer_OriginType o ON o.Id=c.OriginType
  LEFT JOIN Customer_AreaType a ON a.Id=c.AreaType;
CREATE VIEW Sales_Order_List_View AS SELECT o.*, c.Name AS CustomerName FROM Sales_Order_List o LEFT JOIN Customer_List c ON c.Id=o.CustomerId;
CREATE VIEW Sales_Order_Product_View AS SELECT p.*, o.CustomerId, o.OrderDate, pr.Name AS ProductName
  FROM Sales_Order_Product p JOIN Sales_Order_List o ON o.Id=p.OrderId LEFT JOIN Sales_Product_List pr ON pr.Id=p.ProductId;
CREATE VIEW Sales_Product_List_View AS SELECT p.*, t.Name AS TypeName FROM Sales_Product_List p LEFT JOIN Sales_Product_Type t ON t.Id=p.Type;

INSERT INTO System_Settings (Name, CurrentValue, DefaultValue) VALUES
  ('AppSkin', 'Caramel', 'Caramel'), ('StartCoverScreen', 'True', 'True'), ('StartCheckUpdate', 'False', 'False'),
  ('Password', '', ''), ('Version', '1.0', '1.0'), ('WindowWidth', '1024', '1024'), ('WindowHeight', '768', '768'),
  ('WindowTop', '0', '0'), ('WindowLeft', '0', '0'), ('WindowState', '0', '0'), ('PlaySound', 'False', 'False'),
  ('FirstRun', 'True', 'True'), ('ClockStyle', '', ''), ('Sn', '', ''),
  ('BackupEnabled', 'False', 'False'), ('BackupDays', '7', '7'), ('BackupPath', '', ''), ('BackupLastDate', '', ''),
  ('HomeHelpSite', 'Help\index.htm', 'Help\index.htm'), ('SmAccount', '', ''), ('SmPassword', '', '');
INSERT INTO System_TypeTables (Name, Caption) VALUES
  ('Customer_Type', '客户类型'), ('Customer_OriginType', '客户来源'), ('Customer_AreaType', '客户区域'), ('Sales_Product_Type', '产品类型');
INSERT INTO Customer_Type (Name) VALUES ('普通客户'), ('重要客户'), ('合作伙伴');
INSERT INTO Customer_OriginType (Name) VALUES ('网络'), ('朋友介绍'), ('电话咨询');
INSERT INTO Customer_AreaType (Name) VALUES ('本地'), ('外地');
INSERT INTO Sales_Product_Type (Name) VALUES ('默认分类');
-- CustomField1..10 of both tables, switched off until the user names and enables them.
INSERT INTO System_CustomFields (TableName, Name, Caption, Type, Arg, Enabled)
  WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 10)
  SELECT t.tn, 'CustomField' || i, '自定义' || i, 1, '', 0 FROM n, (SELECT 'Customer_List' AS tn UNION ALL SELECT 'Sales_Product_List') t;
