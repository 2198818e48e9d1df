CREATE TABLE MeterServiceStatus (
	MeterServiceStatusKey	INTEGER PRIMARY KEY AUTOINCREMENT,
	Code					TEXT NOT NULL,
	MeterOnOff				INTEGER NOT NULL
);
INSERT INTO MeterServiceStatus (Code, MeterOnOff) VALUES ('CONNECTED', 1), ('DISCONNECTED', 0);
