#!/bin/sh
# Rebuilds the default databases from their SQL sources (needs sqlite3).
set -e
cd "$(dirname "$0")"
for name in Settings Results Images Views; do
    rm -f "Jalmeno.Halos.$name.sqlite"
    sqlite3 -bail "Jalmeno.Halos.$name.sqlite" < "Jalmeno.Halos.$name.sql"
done
