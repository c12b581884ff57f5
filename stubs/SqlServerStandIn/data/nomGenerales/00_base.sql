-- General database of the SQL Server stand-in: companies, users, access levels and SAT catalogs.
-- Made-up data. Passwords of cac10000 are the SHA-256 hex of 'secreto' (SUPERVISOR) and 'captura' (CAPTURA).
CREATE TABLE nom10000 (idempresa INTEGER PRIMARY KEY, nombreempresa VARCHAR(100), rutaempresa VARCHAR(255), ejercicio INTEGER);
INSERT INTO nom10000 VALUES (1, 'Empresa Demo SA', 'EmpresaDemo', 2026);
INSERT INTO nom10000 VALUES (2, 'Comercial del Norte SA', 'ComercialNorte', 2026);

CREATE TABLE cac10000 (idusuario INTEGER PRIMARY KEY, clave VARCHAR(30), Password VARCHAR(255), Nivel VARCHAR(10));
INSERT INTO cac10000 VALUES (1, 'SUPERVISOR', 'df733656293a19c54f69093ba916f0a1a2a3c151fc95c13f3a794c2631eeb3a6', '1');
INSERT INTO cac10000 VALUES (2, 'CAPTURA', '004acf14400d96560b80c91c7113da25693bd77f1ebd3ca30e2cf0f7d677d060', 'C1');
INSERT INTO cac10000 VALUES (3, 'INVITADO', NULL, '3');

CREATE TABLE cac20000 (idsistema INTEGER, proceso VARCHAR(30), nivel VARCHAR(10), adicional VARCHAR(30));
INSERT INTO cac20000 VALUES (4, 'EMPRESA', '1', '1');
INSERT INTO cac20000 VALUES (4, 'EMPRESA', '2', '2');
INSERT INTO cac20000 VALUES (4, 'REPORTE', '3', '1');

CREATE TABLE SATCatTipoContrato (claveTipoContrato VARCHAR(2), descripcion VARCHAR(100));
INSERT INTO SATCatTipoContrato VALUES ('01', 'Contrato de trabajo por tiempo indeterminado');
INSERT INTO SATCatTipoContrato VALUES ('02', 'Contrato de trabajo para obra determinada');
INSERT INTO SATCatTipoContrato VALUES ('03', 'Contrato de trabajo por tiempo determinado');

CREATE TABLE SATCatFormasPago (claveFormaPago VARCHAR(2), descripcion VARCHAR(100));
INSERT INTO SATCatFormasPago VALUES ('01', 'Efectivo');
INSERT INTO SATCatFormasPago VALUES ('02', 'Cheque nominativo');
INSERT INTO SATCatFormasPago VALUES ('03', 'Transferencia electronica de fondos');

CREATE TABLE SATCatEntidadFederativa (claveEstado VARCHAR(3), clavePais VARCHAR(3), descripcion VARCHAR(100));
INSERT INTO SATCatEntidadFederativa VALUES ('AGU', 'MEX', 'Aguascalientes');
INSERT INTO SATCatEntidadFederativa VALUES ('JAL', 'MEX', 'Jalisco');
INSERT INTO SATCatEntidadFederativa VALUES ('NLE', 'MEX', 'Nuevo Leon');
INSERT INTO SATCatEntidadFederativa VALUES ('CA', 'USA', 'California');
INSERT INTO SATCatEntidadFederativa VALUES ('TX', 'USA', 'Texas');
