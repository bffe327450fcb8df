-- The program's databases: the tables and columns that its code reads and writes.
-- Loaded at every start and test run; it creates only what is missing.

CREATE DATABASE IF NOT EXISTS enterprise CHARACTER SET utf8mb4;
USE enterprise;

CREATE TABLE IF NOT EXISTS company (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), address VARCHAR(200), city VARCHAR(60), state VARCHAR(20), zip VARCHAR(20),
  phone VARCHAR(30), fax VARCHAR(30)
);

CREATE TABLE IF NOT EXISTS clients (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
  LastName VARCHAR(60), FirstName VARCHAR(60), MidName VARCHAR(60),
  DBirth DATE, Medicaid VARCHAR(30),
  Phone1 VARCHAR(30), Phone2 VARCHAR(30),
  Address VARCHAR(200), Room VARCHAR(20), City VARCHAR(60), State VARCHAR(20), Zip VARCHAR(20),
  r_address VARCHAR(200), r_room VARCHAR(20), r_city VARCHAR(60), r_state VARCHAR(20), r_zip VARCHAR(20),
  Doctor INT UNSIGNED, allergies VARCHAR(200)
);

-- oper 1: enrolment, oper 2: discharge
CREATE TABLE IF NOT EXISTS operations (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
  client INT UNSIGNED NOT NULL, oper INT UNSIGNED NOT NULL, date DATE NOT NULL, comment VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS doctors (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), phone VARCHAR(30), fax VARCHAR(30), phoneext VARCHAR(10), faxext VARCHAR(10),
  upin VARCHAR(20), address VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS casemanagers (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), phone VARCHAR(30), fax VARCHAR(30), phoneext VARCHAR(10), faxext VARCHAR(10), cellphone VARCHAR(30)
);

CREATE TABLE IF NOT EXISTS comments (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
  text VARCHAR(500), type INT UNSIGNED, gr INT UNSIGNED
);

CREATE TABLE IF NOT EXISTS printlog (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
  type VARCHAR(20), printid INT UNSIGNED, printcode VARCHAR(60), date DATETIME
);

CREATE TABLE IF NOT EXISTS pharmacy (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), phone VARCHAR(30), fax VARCHAR(30), phoneext VARCHAR(10), faxext VARCHAR(10)
);

-- a client's diagnoses from a date on, and their ICD-10 codes
CREATE TABLE IF NOT EXISTS clienticd (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, client INT UNSIGNED NOT NULL, date DATE NOT NULL
);
CREATE TABLE IF NOT EXISTS clienticd10 (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, icd INT UNSIGNED NOT NULL, code VARCHAR(10), description VARCHAR(200)
);

-- a client's medication profile from a date on, and its medications
CREATE TABLE IF NOT EXISTS medprofiles (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, client INT UNSIGNED NOT NULL, date DATE NOT NULL
);
CREATE TABLE IF NOT EXISTS medications (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, profile INT UNSIGNED NOT NULL,
  name VARCHAR(100), dose VARCHAR(60), route VARCHAR(100), comment VARCHAR(200)
);

-- columns added to the tables above after they were first made
ALTER TABLE clients ADD COLUMN IF NOT EXISTS CaseManager INT UNSIGNED, ADD COLUMN IF NOT EXISTS Pharmacy INT UNSIGNED;

-- the billing database: eligibility, claims and the web robot's tasks
CREATE DATABASE IF NOT EXISTS billing CHARACTER SET utf8mb4;
USE billing;

-- lookups: special marks (here, the local copy of TELBELIA's and the PCS database's), member versions, referral sources
USE enterprise;
CREATE TABLE IF NOT EXISTS specialmarks (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));
CREATE TABLE IF NOT EXISTS telbelia__specialmarks (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));
-- one row per client, year and code (F5588, MV, ...); no id: MemberVersion.Load makes the CP entry of id-less rows
CREATE TABLE IF NOT EXISTS member_versions (
  client INT UNSIGNED NOT NULL, year INT UNSIGNED NOT NULL, code VARCHAR(10) NOT NULL, date DATE, text VARCHAR(500),
  PRIMARY KEY (client, year, code)
);
CREATE TABLE IF NOT EXISTS billing__refferals (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));

-- the web robot's queue and distances, and the claims it reads off the payer's site
USE billing;
CREATE TABLE IF NOT EXISTS tasks (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, provider VARCHAR(30), task TEXT, sort INT, status INT UNSIGNED
);
CREATE TABLE IF NOT EXISTS distances (
  address1 VARCHAR(200) NOT NULL, address2 VARCHAR(200) NOT NULL, distance VARCHAR(30), PRIMARY KEY (address1, address2)
);
CREATE TABLE IF NOT EXISTS icnclaims (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, icn INT UNSIGNED, provider VARCHAR(30), tcn BIGINT UNSIGNED,
  member VARCHAR(30), startDate DATE, throughDate DATE, status VARCHAR(30), amount DECIMAL(10,2),
  daterecord TIMESTAMP DEFAULT CURRENT_TIMESTAMP
);
CREATE VIEW IF NOT EXISTS vicnclaims AS SELECT * FROM icnclaims;

-- the PCS database (special marks)
CREATE DATABASE IF NOT EXISTS pss CHARACTER SET utf8mb4;
USE pss;
CREATE TABLE IF NOT EXISTS specialmarks (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));
