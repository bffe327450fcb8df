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

-- dictionary and comment editors: the lookup tables they edit, and the history of the users' changes
USE enterprise;
CREATE TABLE IF NOT EXISTS hospitals (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100), address VARCHAR(200), phone VARCHAR(30)
);
-- password: SHA-256 hash in Base64
CREATE TABLE IF NOT EXISTS users (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(60) NOT NULL, password VARCHAR(100)
);
-- type 1: users; text: "column<=>value<;>..." of the changed row, NULL when it was deleted
CREATE TABLE IF NOT EXISTS history (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, object INT UNSIGNED NOT NULL, type INT UNSIGNED NOT NULL,
  text VARCHAR(250), user INT UNSIGNED, flags INT, date DATETIME
);
ALTER TABLE hospitals ADD COLUMN IF NOT EXISTS address VARCHAR(200), ADD COLUMN IF NOT EXISTS phone VARCHAR(30);
