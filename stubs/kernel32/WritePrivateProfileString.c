/* Stand-in for kernel32's WritePrivateProfileString (Windows), for Mono on Linux, where
   SdkHojaElectronica.dll.config maps that one entry to this library.
   Sets clave=valor in [seccion] of the INI file, creating file, section or key; a NULL key
   deletes the section, a NULL value deletes the key. Names compare without regard to case.
   Mono passes the strings as UTF-8. Answers nonzero on success.
   Build: gcc -shared -fPIC -o stubs/kernel32/libkernel32ini.so stubs/kernel32/WritePrivateProfileString.c */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

/* Compares the text [a, a+n) without surrounding blanks against b, ignoring case. */
static int igual(const char *a, size_t n, const char *b)
{
    while (n > 0 && isspace((unsigned char)*a)) { a++; n--; }
    while (n > 0 && isspace((unsigned char)a[n - 1])) n--;
    return strlen(b) == n && strncasecmp(a, b, n) == 0;
}

int WritePrivateProfileString(const char *seccion, const char *clave, const char *valor, const char *archivo)
{
    char *texto = NULL;
    long largo = 0;
    FILE *f = fopen(archivo, "rb");
    if (f) {
        fseek(f, 0, SEEK_END);
        largo = ftell(f);
        rewind(f);
        texto = malloc(largo + 1);
        if (!texto || fread(texto, 1, largo, f) != (size_t)largo) { fclose(f); free(texto); return 0; }
        fclose(f);
    }
    if (!seccion || !(f = fopen(archivo, "wb"))) { free(texto); return 0; }

    int enSeccion = 0, hallada = 0, hecho = 0, blancos = 0;
    for (long i = 0; i < largo; ) {
        char *linea = texto + i, *fin = memchr(linea, '\n', largo - i);
        size_t n = fin ? (size_t)(fin - linea) : (size_t)(largo - i);
        i += n + 1;
        if (n > 0 && linea[n - 1] == '\r') n--;
        char *p = linea;
        while (p < linea + n && isspace((unsigned char)*p)) p++;
        if (p < linea + n && *p == '[') {
            char *cierre = memchr(p, ']', linea + n - p);
            if (enSeccion && !hecho && clave && valor) { fprintf(f, "%s=%s\r\n", clave, valor); hecho = 1; }
            for (; blancos > 0; blancos--) fputs("\r\n", f);
            enSeccion = cierre && igual(p + 1, cierre - p - 1, seccion);
            hallada |= enSeccion;
            if (enSeccion && !clave) continue;
        } else if (enSeccion) {
            if (!clave) continue;
            if (p == linea + n) { blancos++; continue; }
            for (; blancos > 0; blancos--) fputs("\r\n", f);
            char *igualdad = memchr(linea, '=', n);
            if (igualdad && igual(linea, igualdad - linea, clave)) {
                if (valor && !hecho) fprintf(f, "%s=%s\r\n", clave, valor);
                hecho = 1;
                continue;
            }
        }
        fwrite(linea, 1, n, f);
        fputs("\r\n", f);
    }
    if (clave && valor && !hecho) {
        if (!hallada) fprintf(f, "[%s]\r\n", seccion);
        fprintf(f, "%s=%s\r\n", clave, valor);
    }
    for (; blancos > 0; blancos--) fputs("\r\n", f);
    free(texto);
    return fclose(f) == 0;
}
