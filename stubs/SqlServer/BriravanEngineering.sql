-- Stand-in for Microsoft SQL Server: schema and seed of database BriravanEngineering, run by stubs/SqlServer into SQLite.
-- Seed rows tests can rely on (dates ISO):
--   tblWebsiteNewsPosts / tblWebsiteJobsPosts: two live posts ("... first", older; "... second", newer) and one "Not live" post.
--   tblWorkCentres: CNC1, CNC2 available and direct; INSP available, not direct; LATHE direct, not available.
--   Production order 1001 (button B1001): stage 0 routing 501 "Set up" on CNC2 (Hourly_Rate 50.0), stage 1 routing 502.
--   Person 7: Hourly_Cost_Rate 14.25, Hourly_Charge_Out_Rate 55.0; pay 10.5 from 2020-01-01, 12.75 from 2024-06-01,
--   15.0 from 2099-01-01 (future); open tblSFDCEntries entry 1 (End_Time NULL, Second_MC 0).
CREATE TABLE tblWebsiteNewsPosts (News_ID INTEGER PRIMARY KEY, Subject NVARCHAR(200), Body NVARCHAR(4000), Live BIT, Last_Updated DATETIME);
INSERT INTO tblWebsiteNewsPosts (Subject, Body, Live, Last_Updated) VALUES
 ('News first', '<p>New five-axis machine installed.</p>', 1, '2026-01-10 09:00:00'),
 ('News second', '<p>Open day in the spring.</p>', 1, '2026-03-15 14:30:00'),
 ('News Not live', '<p>Draft news.</p>', 0, '2026-04-01 08:00:00');

CREATE TABLE tblWebsiteJobsPosts (Job_ID INTEGER PRIMARY KEY, Subject NVARCHAR(200), Body NVARCHAR(4000), Live BIT, Last_Updated DATETIME);
INSERT INTO tblWebsiteJobsPosts (Subject, Body, Live, Last_Updated) VALUES
 ('Job first: CNC Setter', '<p>Setting and operating CNC mills.</p>', 1, '2026-02-01 10:00:00'),
 ('Job second: Inspector', '<p>Inspecting machined parts.</p>', 1, '2026-05-20 11:00:00'),
 ('Job Not live: Apprentice', '<p>Draft job.</p>', 0, '2026-06-01 09:00:00');

CREATE TABLE tblWorkCentres (WC_Code NVARCHAR(20) PRIMARY KEY, Description NVARCHAR(100), Currently_Available BIT, Direct BIT, Hourly_Rate FLOAT);
INSERT INTO tblWorkCentres VALUES
 ('CNC1', 'CNC Mill 1', 1, 1, 45.5),
 ('CNC2', 'CNC Mill 2', 1, 1, 50.0),
 ('INSP', 'Inspection', 1, 0, 30.0),
 ('LATHE', 'Manual Lathe', 0, 1, 40.0);

CREATE TABLE tblProductionOrderHeaders (PRO_ID INTEGER PRIMARY KEY, Part_No NVARCHAR(50), Qty INTEGER);
INSERT INTO tblProductionOrderHeaders VALUES (1001, 'BR-100', 10), (1002, 'BR-200', 5);

CREATE TABLE tblProductionOrderRoutingRoutings (Routing_ID INTEGER PRIMARY KEY, PRO_ID INTEGER, Stage INTEGER, Description NVARCHAR(100), Work_Center_ID NVARCHAR(20));
INSERT INTO tblProductionOrderRoutingRoutings VALUES
 (501, 1001, 0, 'Set up', 'CNC2'),
 (502, 1001, 1, 'Machine', 'CNC2'),
 (503, 1002, 1, 'Machine', 'CNC1');

CREATE TABLE tblSFDCEntries (SFDC_ID INTEGER PRIMARY KEY, PRO_Routing_ID INTEGER, Entered_By INTEGER, Created_On DATETIME, Booking_Date DATETIME,
 Start_Time DATETIME, End_Time DATETIME, Work_Centre NVARCHAR(20), Hourly_Pay_Rate FLOAT, Hourly_Cost_Rate FLOAT, Hourly_Charge_Rate FLOAT,
 Work_Centre_Hourly_Rate FLOAT, PRO_ID INTEGER, Stage INTEGER, Stage_Description NVARCHAR(100), Qty_Complete INTEGER, Machine_No INTEGER, Second_MC BIT);
INSERT INTO tblSFDCEntries (SFDC_ID, PRO_Routing_ID, Entered_By, Created_On, Booking_Date, Start_Time, End_Time, Work_Centre, Hourly_Pay_Rate,
 Hourly_Cost_Rate, Hourly_Charge_Rate, Work_Centre_Hourly_Rate, PRO_ID, Stage, Stage_Description, Qty_Complete, Machine_No, Second_MC)
 VALUES (1, 503, 7, '2026-01-05', '2026-01-05', '2026-01-05 08:00:00', NULL, 'CNC1', 12.75, 14.25, 55.0, 45.5, 1002, 1, 'Machine', 0, 0, 0);

CREATE TABLE tblPersonnel (Personnel_ID INTEGER PRIMARY KEY, Name NVARCHAR(100), Hourly_Cost_Rate FLOAT, Hourly_Charge_Out_Rate FLOAT);
INSERT INTO tblPersonnel VALUES (7, 'Sam Turner', 14.25, 55.0);

CREATE TABLE tblPersonnelPayHistory (Pay_ID INTEGER PRIMARY KEY, Personnel_ID INTEGER, Amount FLOAT, From_Date DATETIME);
INSERT INTO tblPersonnelPayHistory (Personnel_ID, Amount, From_Date) VALUES
 (7, 10.5, '2020-01-01'),
 (7, 12.75, '2024-06-01'),
 (7, 15.0, '2099-01-01');
