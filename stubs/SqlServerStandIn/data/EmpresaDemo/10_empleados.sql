-- Employee photos (Foto_Empleado): tamano is the size in bytes of foto. Made-up data.
CREATE TABLE nom10077 (idempleado INTEGER PRIMARY KEY, foto IMAGE, tamano INTEGER);
INSERT INTO nom10077 VALUES (1, X'FFD8FFE000104A464946', 10);
