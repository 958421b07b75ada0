#!/usr/bin/env bash
# Starts the app on the stand-in phone (stubs/Phone).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Phone/Phone.csproj -v quiet -nologo
dotnet run --no-build --project stubs/Phone
