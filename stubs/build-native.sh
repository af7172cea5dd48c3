#!/bin/sh
# Builds the native stand-ins into <outdir> (the exe's folder): kmxcommon.dll from stubs/kmxcommon,
# User32.dll, user32.dll and Kernel32.dll from stubs/win32. ELF shared objects under the DllImport
# names, which Mono loads from the exe's folder. Needs gcc, libx11-dev, libxss-dev.
set -e
out=${1:?usage: build-native.sh <outdir>}
src=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$out"
cc="gcc -shared -fPIC -O2 -pthread -Wall"
if [ ! "$out/kmxcommon.dll" -nt "$src/kmxcommon/kmxcommon.c" ]; then
    $cc -o "$out/kmxcommon.dll" "$src/kmxcommon/kmxcommon.c"
fi
if [ ! "$out/User32.dll" -nt "$src/win32/win32.c" ]; then
    $cc -o "$out/User32.dll" "$src/win32/win32.c" -lX11 -lXss
fi
for name in user32.dll Kernel32.dll; do
    [ "$out/$name" -nt "$src/win32/win32.c" ] || cp "$out/User32.dll" "$out/$name"
done
