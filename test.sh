#!/usr/bin/env bash
# Builds every project of All.sln and runs every test project in it.
set -uo pipefail
cd "$(dirname "$0")"
dotnet build All.sln -nologo -v:q || exit 1
dotnet test All.sln --no-build -nologo -v:q -m:1   # one test project at a time: the serial-device tests keep the code's short timeouts
