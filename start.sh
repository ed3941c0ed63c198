#!/usr/bin/env bash
# Starts the stand-in cameras in their network namespace and Mobile Monitor in its own, on
# $DISPLAY (a new Xvfb when there is none). The cameras stop when the program ends.
cd "$(dirname "$0")"
bash stubs/install.sh || exit 1
dotnet build src && dotnet build stubs/Camera -c Release || exit 1
eval "$(bash stubs/netns.sh start)" || exit 1
if [ -z "$DISPLAY" ]; then
  export DISPLAY=:${MM_XVFB_DISPLAY:-99}
  Xvfb "$DISPLAY" -screen 0 480x640x24 >/dev/null 2>&1 &
  sleep 1
fi
echo "cameras: $MM_CAM1_ADDRESS:$MM_CAM1_PORT ($MM_CAM1_USER/$MM_CAM1_PASSWORD)," \
  "$MM_CAM2_ADDRESS:$MM_CAM2_PORT ($MM_CAM2_USER/$MM_CAM2_PASSWORD)"
ip netns exec "$MM_NETNS" env MONO_IOMAP=all MONO_HELP_VIEWER="$PWD/stubs/help-viewer.sh" mono src/bin/Debug/net48/MobileMonitor.exe
bash stubs/netns.sh stop
