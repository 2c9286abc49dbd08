-- Stand-in for the company's DATAHUB web service: schema and seed data of its SQLite file.
CREATE TABLE Companies (Company_ID INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE Users (Username TEXT PRIMARY KEY, Password TEXT, Company_ID INTEGER);
CREATE TABLE Sessions (Session_ID TEXT PRIMARY KEY, Username TEXT, Company_ID INTEGER, Expires TEXT);
CREATE TABLE Quotes (Quote_ID INTEGER PRIMARY KEY, Company_ID INTEGER, Quote_Date TEXT, Description TEXT, Finished INTEGER);
CREATE TABLE SalesOrders (SO_ID INTEGER PRIMARY KEY, Company_ID INTEGER, Order_Date TEXT, Customer_PO TEXT, Total DOUBLE);
CREATE TABLE SalesInvoices (SI_ID INTEGER PRIMARY KEY, Company_ID INTEGER, Invoice_Date TEXT, Customer_PO TEXT, Total DOUBLE);
CREATE TABLE ProductionOrders (PRO_ID INTEGER PRIMARY KEY, Company_ID INTEGER, Part_No TEXT, Description TEXT, Qty INTEGER, Due_Date TEXT, Status TEXT);
CREATE TABLE Concessions (CC_ID INTEGER PRIMARY KEY, Company_ID INTEGER, Concession_Date TEXT, Part_No TEXT, Description TEXT);
CREATE TABLE PurchaseOrders (PO_ID INTEGER PRIMARY KEY, Company_ID INTEGER, PO_Date TEXT, Deliver_To TEXT, External_Notes TEXT,
  Transport_In TEXT, Transport_Out TEXT, Our_Contact TEXT, Currency TEXT, Acknowledged INTEGER, To_Invoice INTEGER, Buyer_Email TEXT, Invoice_To TEXT);
CREATE TABLE PurchaseOrderLines (PO_Line_ID INTEGER PRIMARY KEY, PO_ID INTEGER, Item_No TEXT, Description TEXT, Qty DOUBLE, Date_Required TEXT,
  Unit_Price DOUBLE, Total DOUBLE, C_of_A_Required INTEGER, C_of_C_Required INTEGER, COSHH_Data_Sheets_Required INTEGER, Testing_Required INTEGER,
  Can_Supply INTEGER, Acknowledged INTEGER, Notes TEXT);
CREATE TABLE PurchaseEnquiries (PE_ID INTEGER PRIMARY KEY, Company_ID INTEGER, PE_Date TEXT, Our_Contact TEXT, Buyer_Email TEXT);
CREATE TABLE PurchaseEnquiryLines (PE_ID INTEGER, PE_Line_ID INTEGER, Item_No TEXT, Description TEXT, C_of_A_Required INTEGER, C_of_C_Required INTEGER,
  C_of_C_MP_Required INTEGER, Testing_Required INTEGER, Qty DOUBLE, Set_Batch_Cost DOUBLE, Unit_Price DOUBLE, Carriage DOUBLE, Other DOUBLE,
  Finished INTEGER, DTQ INTEGER, Notes TEXT, Lead_Time_Days INTEGER, PRIMARY KEY (PE_ID, PE_Line_ID, Qty));

INSERT INTO Companies VALUES (1, 'Acme Widgets Ltd'), (2, 'Bolt Fabrications Ltd'), (3, 'Steel Supplies Ltd'), (4, 'Coatings Direct Ltd');
INSERT INTO Users VALUES ('acme', 'acme-pass', 1), ('bolt', 'bolt-pass', 2), ('change', 'change-pass', 2), ('steel', 'steel-pass', 3), ('coat', 'coat-pass', 4);

INSERT INTO Quotes VALUES (101, 1, '2026-10-01', 'Machined brackets x50', 1), (102, 1, '2026-11-20', 'Flange batch x200', 0),
  (201, 2, '2026-10-15', 'Drive shafts x20', 1);
INSERT INTO SalesOrders VALUES (111, 1, '2026-10-05', 'ACME-1001', 1250.00), (112, 1, '2026-11-02', 'ACME-1002', 480.50),
  (211, 2, '2026-10-20', 'BOLT-7781', 2200.00);
INSERT INTO SalesInvoices VALUES (121, 1, '2026-10-30', 'ACME-1001', 1250.00), (221, 2, '2026-11-10', 'BOLT-7781', 2200.00);
INSERT INTO ProductionOrders VALUES (131, 1, 'AW-100-B', 'Mounting bracket', 50, '2026-12-22', 'In Progress'),
  (231, 2, 'BF-220-S', 'Drive shaft', 20, '2027-01-08', 'Planned');
INSERT INTO Concessions VALUES (141, 1, '2026-11-12', 'AW-100-B', 'Surface finish outside drawing limits, accepted as is');

INSERT INTO PurchaseOrders VALUES
  (301, 3, '2026-11-02', 'Goods In, Unit 1, Example Park', 'Quote the PO number on all paperwork.', 'Supplier delivers', 'None', 'J. Smith', 'GBP', 0, 0, 'buyer@briravanengineering.example', 'Accounts Payable, Example House'),
  (302, 3, '2026-11-05', 'Goods In, Unit 1, Example Park', 'Certificates to travel with the goods.', 'Supplier delivers', 'None', 'J. Smith', 'GBP', 0, 0, 'buyer@briravanengineering.example', 'Accounts Payable, Example House'),
  (303, 3, '2026-10-12', 'Goods In, Unit 1, Example Park', '', 'Supplier delivers', 'None', 'J. Smith', 'GBP', 1, 1, 'buyer@briravanengineering.example', 'Accounts Payable, Example House'),
  (304, 3, '2026-11-18', 'Goods In, Unit 1, Example Park', '', 'Collected by us', 'None', 'J. Smith', 'GBP', 0, 0, 'buyer@briravanengineering.example', 'Accounts Payable, Example House'),
  (305, 3, '2026-10-20', 'Goods In, Unit 1, Example Park', '', 'Supplier delivers', 'None', 'J. Smith', 'GBP', 1, 1, 'buyer@briravanengineering.example', 'Accounts Payable, Example House'),
  (401, 4, '2026-10-25', 'Goods In, Unit 1, Example Park', '', 'Supplier delivers', 'Supplier collects', 'J. Smith', 'GBP', 1, 1, 'buyer@briravanengineering.example', 'Accounts Payable, Example House');
INSERT INTO PurchaseOrderLines VALUES
  (3011, 301, 'RM-1001', 'Steel bar 25mm EN8', 20, '2026-12-30', 3.20, 64.00, 0, 0, 0, 0, 1, 0, ''),
  (3012, 301, 'RM-1002', 'Steel plate 10mm S275', 5, '2026-12-30', 18.00, 90.00, 0, 0, 0, 0, 1, 0, ''),
  (3021, 302, 'CH-2001', 'Cutting fluid 20L', 2, '2027-01-05', 45.00, 90.00, 0, 1, 1, 0, 1, 0, ''),
  (3031, 303, 'RM-1003', 'Steel tube 40x3', 12, '2026-11-30', 6.50, 78.00, 0, 0, 0, 0, 1, 1, 'No Issues Reported.'),
  (3041, 304, 'RM-1004', 'Steel bar 40mm EN24T', 10, '2027-01-15', 12.50, 125.00, 0, 0, 0, 0, 1, 0, ''),
  (3042, 304, 'RM-1005', 'Steel flat 50x6', 25, '2027-01-15', 4.00, 100.00, 0, 0, 0, 0, 1, 0, ''),
  (3043, 304, 'RM-1006', 'Steel angle 40x40x4', 8, '2027-01-15', 7.25, 58.00, 0, 0, 0, 0, 1, 0, ''),
  (3051, 305, 'RM-1007', 'Bright bar 12mm', 10, '2026-11-15', 2.50, 25.00, 0, 0, 0, 0, 1, 1, 'No Issues Reported.'),
  (3052, 305, 'RM-1008', 'Hex bar 19mm', 4, '2026-11-15', 10.00, 40.00, 0, 0, 0, 0, 1, 1, 'No Issues Reported.'),
  (4011, 401, 'PC-4001', 'Powder coat RAL 9005', 30, '2026-11-20', 1.80, 54.00, 0, 0, 0, 0, 1, 1, 'No Issues Reported.');

INSERT INTO PurchaseEnquiries VALUES (501, 3, '2026-11-25', 'J. Smith', 'buyer@briravanengineering.example'),
  (502, 3, '2026-11-26', 'J. Smith', 'buyer@briravanengineering.example'), (601, 4, '2026-11-27', 'J. Smith', 'buyer@briravanengineering.example');
INSERT INTO PurchaseEnquiryLines VALUES
  (501, 5011, 'EQ-1001', 'Machined housing', 0, 0, 0, 0, 10, 0, 0, 0, 0, 0, 0, '', 0),
  (501, 5011, 'EQ-1001', 'Machined housing', 0, 0, 0, 0, 50, 0, 0, 0, 0, 0, 0, '', 0),
  (501, 5012, 'EQ-1002', 'Turned spacer', 0, 0, 0, 0, 5, 20.00, 3.50, 8.00, 0, 1, 0, 'Price held 30 days', 10),
  (501, 5013, 'EQ-1003', 'Anodised cover', 0, 0, 0, 0, 8, 0, 0, 0, 0, 0, 1, 'Not our process', 0),
  (502, 5021, 'EQ-2001', 'Machined housing', 0, 0, 0, 0, 10, 0, 0, 0, 0, 0, 0, '', 0),
  (502, 5021, 'EQ-2001', 'Machined housing', 0, 0, 0, 0, 50, 0, 0, 0, 0, 0, 0, '', 0),
  (502, 5022, 'EQ-2002', 'Turned spacer', 0, 0, 0, 0, 5, 20.00, 3.50, 8.00, 0, 1, 0, 'Price held 30 days', 10),
  (502, 5023, 'EQ-2003', 'Anodised cover', 0, 0, 0, 0, 8, 0, 0, 0, 0, 0, 1, 'Not our process', 0),
  (601, 6011, 'EQ-6001', 'Zinc plating', 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, '', 0);
