-- Tables and seed rows of the Transfer-In Book; ./start loads this afresh each time.
DROP TABLE IF EXISTS transferin, users, acl, messages, culturenames, MFOrderStatusMaster;

CREATE TABLE MFOrderStatusMaster (sErrorCode int, sErrorDescription varchar(50), sType varchar(5));
INSERT INTO MFOrderStatusMaster VALUES
    (1, 'Entered', 'OB'), (2, 'Submitted', 'OB'), (3, 'Accepted', 'OB'), (4, 'Rejected', 'OB'),
    (5, 'Cancelled', 'OB'), (9, 'Switched', 'SW');

CREATE TABLE users (UserId varchar(20) PRIMARY KEY, GroupId varchar(20), Category int,
    UserUniqueId varchar(20), IsInactive boolean);
INSERT INTO users VALUES
    ('B001', 'G1', 1, 'U-B001', false), ('M001', 'G1', 2, 'U-M001', false), ('C001', 'G2', 3, 'U-C001', false),
    ('I001', 'G2', 1, 'U-I001', true), ('A001', 'G9', 1, 'U-A001', false), ('A002', 'G9', 1, 'U-A002', false);

CREATE TABLE acl (UserUniqueId varchar(20), AclId int);
INSERT INTO acl VALUES ('U-A001', 1201), ('U-I001', 1201);

CREATE TABLE messages (MsgCode varchar(10), MsgValue varchar(200));
INSERT INTO messages VALUES ('WA287', 'Invalid Client Id'), ('ER101', 'The requests could not be updated');

CREATE TABLE culturenames (Key varchar(50), Culture varchar(10), Name varchar(100));
INSERT INTO culturenames VALUES
    ('ClientId', 'en-US', 'Client Id'), ('GroupId', 'en-US', 'Group Id'), ('FormNo', 'en-US', 'Form No'),
    ('View', 'en-US', 'View'), ('TransNo', 'en-US', 'Trans No'), ('FundName', 'en-US', 'Fund Name'),
    ('Units', 'en-US', 'Units'), ('RequestDate', 'en-US', 'Request Date'), ('Status', 'en-US', 'Status'),
    ('StatusDesc', 'en-US', 'Status Description'), ('TransferFrom', 'en-US', 'Transfer From'),
    ('AccountNo', 'en-US', 'Account No'), ('UpdatedDate', 'en-US', 'Updated Date'), ('AMCCode', 'en-US', 'AMC Code'),
    ('ExistingUnits', 'en-US', 'Existing Units');

CREATE TABLE transferin (FormNo varchar(20), TransNo varchar(10), ClientId varchar(20), GroupId varchar(20),
    FundName varchar(100), Units numeric(12,2), RequestDate date, Status int, TransferFrom varchar(50),
    AccountNo varchar(20), Remarks varchar(200), UpdatedDate timestamp, UpdatedBy varchar(20),
    AMCCode varchar(10), ExistingUnits numeric(12,2), PRIMARY KEY (FormNo, TransNo));
INSERT INTO transferin VALUES
    ('TI1001', '1', 'B001', 'G1', 'Asia Equity Fund', 100, CURRENT_DATE, 1, 'Bank A', 'AC-11', 'new', NULL, NULL, 'AMC1', 10),
    ('TI1002', '1', 'B001', 'G1', 'Asia Bond Fund', 200, CURRENT_DATE, 2, 'Bank A', 'AC-11', '', NULL, NULL, 'AMC1', 20),
    ('TI1003', '1', 'B001', 'G1', 'Global Tech Fund', 300, CURRENT_DATE, 2, 'Bank B', 'AC-12', '', NULL, NULL, 'AMC2', 30),
    ('TI1004', '1', 'B001', 'G1', 'Income Fund', 400, CURRENT_DATE, 3, 'Bank B', 'AC-12', '', NULL, NULL, 'AMC2', 40),
    ('TI1005', '1', 'B001', 'G1', 'Money Market Fund', 500, CURRENT_DATE, 5, 'Bank C', 'AC-13', '', NULL, NULL, 'AMC3', 50),
    ('TI1006', '1', 'B001', 'G1', 'Gold Fund', 600, CURRENT_DATE, 4, 'Bank C', 'AC-13', '', NULL, NULL, 'AMC3', 60),
    ('TI1007', '1', 'B001', 'G1', 'Property Fund', 700, CURRENT_DATE, 2, 'Bank A', 'AC-11', '', NULL, NULL, 'AMC1', 70),
    ('TI0901', '1', 'B001', 'G1', 'Asia Equity Fund', 90, CURRENT_DATE - 10, 2, 'Bank A', 'AC-11', '', NULL, NULL, 'AMC1', 9),
    ('TI0902', '1', 'B001', 'G1', 'Income Fund', 80, CURRENT_DATE - 20, 3, 'Bank B', 'AC-12', '', NULL, NULL, 'AMC2', 8),
    ('TI2001', '1', 'M001', 'G1', 'Asia Bond Fund', 50, CURRENT_DATE, 2, 'Bank A', 'AC-21', '', NULL, NULL, 'AMC1', 5),
    ('TI2002', '1', 'M001', 'G1', 'Gold Fund', 60, CURRENT_DATE, 2, 'Bank A', 'AC-21', '', NULL, NULL, 'AMC3', 6),
    ('TI3001', '1', 'C001', 'G2', 'Income Fund', 70, CURRENT_DATE, 2, 'Bank B', 'AC-31', '', NULL, NULL, 'AMC2', 7),
    ('TI4001', '1', 'I001', 'G2', 'Gold Fund', 80, CURRENT_DATE, 2, 'Bank C', 'AC-41', '', NULL, NULL, 'AMC3', 8),
    ('TI4002', '1', 'I001', 'G2', 'Asia Bond Fund', 90, CURRENT_DATE, 1, 'Bank C', 'AC-41', '', NULL, NULL, 'AMC1', 9);
