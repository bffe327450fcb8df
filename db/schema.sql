-- The program's databases: the tables and columns that its code reads and writes.
-- Loaded at every start and test run; it creates only what is missing.

CREATE DATABASE IF NOT EXISTS enterprise CHARACTER SET utf8mb4;
USE enterprise;

CREATE TABLE IF NOT EXISTS company (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), address VARCHAR(200), city VARCHAR(60), state VARCHAR(20), zip VARCHAR(20),
  phone VARCHAR(30), fax VARCHAR(30), facility INT
);

CREATE TABLE IF NOT EXISTS clients (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
  LastName VARCHAR(60), FirstName VARCHAR(60), MidName VARCHAR(60),
  DBirth DATE, Medicaid VARCHAR(30),
  Phone1 VARCHAR(30), Phone2 VARCHAR(30),
  Address VARCHAR(200), Room VARCHAR(20), City VARCHAR(60), State VARCHAR(20), Zip VARCHAR(20),
  r_address VARCHAR(200), r_room VARCHAR(20), r_city VARCHAR(60), r_state VARCHAR(20), r_zip VARCHAR(20),
  Doctor INT UNSIGNED, allergies VARCHAR(200), CaseManager INT UNSIGNED, Pharmacy INT UNSIGNED,
  DReferral DATE, DContact DATE, SSN VARCHAR(11), Sex INT UNSIGNED,
  Marital INT UNSIGNED, Race INT UNSIGNED, County INT UNSIGNED, r_county INT UNSIGNED,
  weight VARCHAR(20), height VARCHAR(20),
  Medicare VARCHAR(30), MedicaidA TINYINT UNSIGNED,
  MedicaidB TINYINT UNSIGNED, MedicaidC TINYINT UNSIGNED,
  MedicaidD TINYINT UNSIGNED, PrivatePay TINYINT UNSIGNED,
  Indigent TINYINT UNSIGNED, PrivateInsurance VARCHAR(100),
  Hospital1 INT UNSIGNED, Hospital2 INT UNSIGNED,
  AdvanceDirectives INT UNSIGNED, LivingWill INT UNSIGNED,
  EmName1 VARCHAR(100), EmRel1 VARCHAR(60), EmPhone1H VARCHAR(30), EmPhone1W VARCHAR(30),
  EmName2 VARCHAR(100), EmRel2 VARCHAR(60), EmPhone2H VARCHAR(30), EmPhone2W VARCHAR(30),
  Info TEXT, remoteId INT, RealBirthday DATE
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

CREATE TABLE IF NOT EXISTS county (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));
CREATE TABLE IF NOT EXISTS marital (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));
CREATE TABLE IF NOT EXISTS race (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));
CREATE TABLE IF NOT EXISTS hospitals (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100), address VARCHAR(200), phone VARCHAR(30)
);

-- programs (their Medicaid provider type) and a client's program from a date on
CREATE TABLE IF NOT EXISTS programs (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100), providertype INT UNSIGNED
);
CREATE TABLE IF NOT EXISTS clientprograms (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, client INT UNSIGNED NOT NULL, date DATE NOT NULL, program INT UNSIGNED NOT NULL
);

-- a client's care plan from a date on, and its values (DataRecord rows: owner = ccp.id)
CREATE TABLE IF NOT EXISTS ccp (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, client INT UNSIGNED NOT NULL, date DATE NOT NULL);
CREATE TABLE IF NOT EXISTS ccprecords (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, owner INT UNSIGNED NOT NULL, code VARCHAR(30), text TEXT, sort INT UNSIGNED
);

-- a client's letters: kind 'CCNF' (form in ccnf) or 'MIF' (form in mif), doc = the form's id
CREATE TABLE IF NOT EXISTS letters (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, client INT UNSIGNED NOT NULL, date DATE, kind VARCHAR(10), doc INT UNSIGNED
);
CREATE TABLE IF NOT EXISTS ccnf (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, type INT UNSIGNED, client INT UNSIGNED, casemanager VARCHAR(100), date DATE,
  sTo VARCHAR(100), sFrom VARCHAR(100), fromPhone VARCHAR(30), clientName VARCHAR(120), clientPhone VARCHAR(30),
  clientAddress VARCHAR(200), room VARCHAR(20), city VARCHAR(60), state VARCHAR(20), zip VARCHAR(20), county VARCHAR(60),
  newAddress INT UNSIGNED, i_date DATE, i_accepted INT UNSIGNED, yes_date DATE, yes_units VARCHAR(60), no_reason VARCHAR(200),
  i_offered INT UNSIGNED, i_no_reason VARCHAR(200), i_yes_date DATE, i_yes_units VARCHAR(60), serviceType INT UNSIGNED,
  c_checks VARCHAR(20), c_date DATE, c_text VARCHAR(500), d_text VARCHAR(500), d_sent DATE, d_date DATE,
  ask12 INT UNSIGNED, reason12 VARCHAR(200), cc_text VARCHAR(500), comment VARCHAR(500), data TEXT, version INT
);
CREATE TABLE IF NOT EXISTS mif (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, direction INT UNSIGNED, type INT UNSIGNED, resp INT UNSIGNED,
  provider VARCHAR(100), member VARCHAR(120), medicaid VARCHAR(30), serviceType INT UNSIGNED,
  i_offered INT UNSIGNED, i_no_reason VARCHAR(200), i_yes_date DATE, i_yes_units VARCHAR(60),
  c_checks VARCHAR(20), c_text VARCHAR(500), c_date DATE, d_text VARCHAR(500), d_date DATE,
  comment VARCHAR(500), date DATE, cmname VARCHAR(100)
);

-- a client's visits to an emergency room
CREATE TABLE IF NOT EXISTS emergencyroom (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, client INT UNSIGNED NOT NULL, date DATE NOT NULL,
  hospital VARCHAR(100), notes VARCHAR(500)
);
-- the same visits as the cloud keeps them: by the client's remoteId and the company's facility
CREATE TABLE IF NOT EXISTS clientemergencyroom (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, client INT NOT NULL, facility INT NOT NULL, date DATE NOT NULL,
  hospital VARCHAR(100), note VARCHAR(500)
);

-- a client's week schedule set by an operation
CREATE TABLE IF NOT EXISTS schedule_daycare_week (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, operation INT UNSIGNED NOT NULL, units INT UNSIGNED, weekplan VARCHAR(7)
);

-- special marks, and the local copy of TELBELIA's
CREATE TABLE IF NOT EXISTS specialmarks (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));
CREATE TABLE IF NOT EXISTS telbelia__specialmarks (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));
-- member versions: one row per client, year and code (F5588, MV, ...); no id: MemberVersion.Load makes the CP entry
-- of id-less rows
CREATE TABLE IF NOT EXISTS member_versions (
  client INT UNSIGNED NOT NULL, year INT UNSIGNED NOT NULL, code VARCHAR(10) NOT NULL, date DATE, text VARCHAR(500),
  PRIMARY KEY (client, year, code)
);
-- referral sources
CREATE TABLE IF NOT EXISTS billing__refferals (id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));

-- password: SHA-256 hash in Base64
CREATE TABLE IF NOT EXISTS users (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(60) NOT NULL, password VARCHAR(100)
);
-- the history of the users' changes; type 1: users; text: "column<=>value<;>..." of the changed row, NULL when it
-- was deleted
CREATE TABLE IF NOT EXISTS history (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, object INT UNSIGNED NOT NULL, type INT UNSIGNED NOT NULL,
  text VARCHAR(250), user INT UNSIGNED, flags INT, date DATETIME
);

-- the billing database: eligibility, claims and the web robot's tasks
CREATE DATABASE IF NOT EXISTS billing CHARACTER SET utf8mb4;
USE billing;

-- eligibility answers of the web robot (CALSAVIA.Eligibility), one per member
CREATE TABLE IF NOT EXISTS eligibility (
  id INT UNSIGNED AUTO_INCREMENT PRIMARY KEY, member VARCHAR(30) NOT NULL, dob DATE,
  lastname VARCHAR(60), firstname VARCHAR(60), middle VARCHAR(60), address1 VARCHAR(200), address2 VARCHAR(200),
  city VARCHAR(60), state VARCHAR(20), zip VARCHAR(20), eligible INT UNSIGNED, provider_name VARCHAR(200),
  date DATETIME DEFAULT CURRENT_TIMESTAMP, KEY (member)
);
-- the web robot's queue and distances, and the claims it reads off the payer's site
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
