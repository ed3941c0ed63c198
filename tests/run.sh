#!/usr/bin/env bash
# Builds the program, its tests and the stand-in cameras, starts the cameras in their network
# namespace (stubs/netns.sh) and runs the tests in the program's namespace under Xvfb.
cd "$(dirname "$0")/.."
bash stubs/install.sh || exit 1
dotnet build tests/MobileMonitor.Tests && dotnet build stubs/Camera -c Release || exit 1
eval "$(bash stubs/netns.sh start)" || exit 1
ip netns exec "$MM_NETNS" xvfb-run -a -s "-screen 0 480x640x24" \
  dotnet test tests/MobileMonitor.Tests --no-build "$@"
status=$?
bash stubs/netns.sh stop
exit $status
