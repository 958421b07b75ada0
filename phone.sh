#!/usr/bin/env bash
# Starts the station's API stand-in (stubs/RadioApi) on this machine, then the app on the stand-in
# phone (stubs/Phone), whose requests reach the API through http_proxy.
set -euo pipefail
cd "$(dirname "$0")"
port=${RADIO_API_PORT:-5080}
dotnet build stubs/Phone/Phone.csproj -v quiet -nologo
dotnet build stubs/RadioApi/RadioApi.csproj -v quiet -nologo
dotnet stubs/RadioApi/bin/Debug/net10.0/RadioApi.dll "http://127.0.0.1:$port" &
api=$!
trap 'kill $api' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
http_proxy="http://127.0.0.1:$port" dotnet run --no-build --project stubs/Phone
