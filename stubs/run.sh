#!/usr/bin/env bash
# Starts ParkConfig the way its users start it, here: builds it, starts the cloud platform stand-in
# (stubs/CloudServer) on 127.0.0.1, then the program under Mono with its settings pointed at the
# stand-ins on this machine, and stops the stand-in when the program exits.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
port=${CLOUD_PORT:-18080}
dotnet build "$root/src/ParkConfig.csproj" -nologo -v q
dotnet build "$root/stubs/CloudServer/CloudServer.csproj" -nologo -v q
out="$root/src/bin/Debug/net48"
# Only the built copy of the settings is changed; App.config keeps its defaults.
sed -i -e "s#key=\"CloudHost\" value=\"[^\"]*\"#key=\"CloudHost\" value=\"http://127.0.0.1:$port/api/CloudConfig/\"#" \
       -e 's#key="SjBroadcastAddress" value="[^"]*"#key="SjBroadcastAddress" value="127.0.0.1"#' "$out/ParkConfig.exe.config"
mono "$root/stubs/CloudServer/bin/Debug/net48/CloudServer.exe" "$port" &
cloud=$!
trap 'kill $cloud 2>/dev/null || true' EXIT
for _ in $(seq 50); do
  (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
  sleep 0.2
done
cd "$out"
mono ParkConfig.exe
