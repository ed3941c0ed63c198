#!/usr/bin/env bash
# Two network namespaces joined by a veth pair, with two stand-in cameras (stubs/Camera) in one
# of them, so that the application and its tests talk to cameras without leaving this machine.
#   stubs/netns.sh start   make the namespaces, start the cameras, print the MM_ variables
#                          as export lines (eval "$(stubs/netns.sh start)")
#   stubs/netns.sh stop    end what runs in the namespaces and remove them
#   . stubs/netns.sh [start|stop]   the same, with the MM_ variables set in the calling shell
# Then: ip netns exec "$MM_NETNS" COMMAND runs COMMAND beside the application.
# Needs root, iproute2 and mono, and stubs/Camera built (dotnet build stubs/Camera -c Release)
# or MM_CAMERA_EXE naming Camera.exe.

MM_NETNS=${MM_NETNS:-mm-app}              # the application's namespace
MM_CAM_NETNS=${MM_CAM_NETNS:-mm-cam}          # the cameras' namespace
MM_APP_ADDRESS=10.77.0.1
MM_CAM1_ADDRESS=10.77.0.11
MM_CAM2_ADDRESS=10.77.0.12
MM_PREFIX_LENGTH=24
MM_CAM1_PORT=80
MM_CAM1_USER=root
MM_CAM1_PASSWORD=pass
MM_CAM1_SERIAL=02AA00000001
MM_CAM1_NAME="Stand-in One"
MM_CAM2_PORT=8080
MM_CAM2_USER=root
MM_CAM2_PASSWORD=secret2
MM_CAM2_SERIAL=02AA00000002
MM_CAM2_NAME="Stand-in Two"
MM_STUBS_DIR=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
MM_CAMERA_EXE=${MM_CAMERA_EXE:-$MM_STUBS_DIR/Camera/bin/Release/net48/Camera.exe}
MM_RUN_DIR=${MM_RUN_DIR:-/tmp/mm-netns}    # camera logs
MM_VARIABLES="MM_NETNS MM_CAM_NETNS MM_APP_ADDRESS MM_CAMERA_EXE MM_RUN_DIR
  MM_CAM1_ADDRESS MM_CAM1_PORT MM_CAM1_USER MM_CAM1_PASSWORD MM_CAM1_SERIAL MM_CAM1_NAME
  MM_CAM2_ADDRESS MM_CAM2_PORT MM_CAM2_USER MM_CAM2_PASSWORD MM_CAM2_SERIAL MM_CAM2_NAME"
export $MM_VARIABLES

mm_stop() {
  local ns pids i
  for ns in "$MM_NETNS" "$MM_CAM_NETNS"; do
    [ -e "/run/netns/$ns" ] || continue
    pids=$(ip netns pids "$ns")
    [ -n "$pids" ] && kill $pids 2>/dev/null
    for i in $(seq 50); do [ -z "$(ip netns pids "$ns")" ] && break; sleep 0.1; done
    pids=$(ip netns pids "$ns")
    [ -n "$pids" ] && kill -9 $pids 2>/dev/null
    ip netns delete "$ns"
  done
  return 0
}

# mm_camera N ARGS...: starts camera N in the camera namespace, in $MM_RUN_DIR (where mono
# would leave crash dumps), its output in $MM_RUN_DIR/camN.log
mm_camera() {
  local n=$1; shift
  (cd "$MM_RUN_DIR" && exec ip netns exec "$MM_CAM_NETNS" setsid mono "$MM_CAMERA_EXE" "$@") </dev/null >"$MM_RUN_DIR/cam$n.log" 2>&1 &
}

mm_start() {
  [ -f "$MM_CAMERA_EXE" ] || { echo "netns.sh: no $MM_CAMERA_EXE; build stubs/Camera first" >&2; return 1; }
  MM_CAMERA_EXE=$(readlink -f "$MM_CAMERA_EXE")
  mm_stop
  mkdir -p "$MM_RUN_DIR"
  ip netns add "$MM_NETNS" && ip netns add "$MM_CAM_NETNS" &&
  ip link add mm-app0 netns "$MM_NETNS" type veth peer name mm-cam0 netns "$MM_CAM_NETNS" &&
  ip -n "$MM_NETNS" addr add "$MM_APP_ADDRESS/$MM_PREFIX_LENGTH" dev mm-app0 &&
  ip -n "$MM_CAM_NETNS" addr add "$MM_CAM1_ADDRESS/$MM_PREFIX_LENGTH" dev mm-cam0 &&
  ip -n "$MM_CAM_NETNS" addr add "$MM_CAM2_ADDRESS/$MM_PREFIX_LENGTH" dev mm-cam0 || return 1
  local ns dev
  for ns in "$MM_NETNS:mm-app0" "$MM_CAM_NETNS:mm-cam0"; do
    dev=${ns#*:}; ns=${ns%:*}
    ip -n "$ns" link set lo up && ip -n "$ns" link set "$dev" up &&
    ip -n "$ns" route add 224.0.0.0/4 dev "$dev" || return 1
  done

  mm_camera 1 --address "$MM_CAM1_ADDRESS" --port "$MM_CAM1_PORT" --serial "$MM_CAM1_SERIAL" \
    --user "$MM_CAM1_USER" --password "$MM_CAM1_PASSWORD" --api 2 --ptz no --dciris no \
    --inputs 1 --outputs 1 --sources 1 --name "$MM_CAM1_NAME"
  mm_camera 2 --address "$MM_CAM2_ADDRESS" --port "$MM_CAM2_PORT" --serial "$MM_CAM2_SERIAL" \
    --user "$MM_CAM2_USER" --password "$MM_CAM2_PASSWORD" --api 3 --ptz yes --dciris yes \
    --inputs 2 --outputs 2 --sources 2 --name "$MM_CAM2_NAME"

  # Wait until both answer on their HTTP ports, as seen from the application's namespace
  local i
  for i in $(seq 100); do
    ip netns exec "$MM_NETNS" bash -c "exec 3<>/dev/tcp/$MM_CAM1_ADDRESS/$MM_CAM1_PORT && exec 4<>/dev/tcp/$MM_CAM2_ADDRESS/$MM_CAM2_PORT" \
      2>/dev/null && return 0
    sleep 0.2
  done
  echo "netns.sh: the cameras did not start; see $MM_RUN_DIR/cam1.log and cam2.log" >&2
  return 1
}

mm_main() {
  case "$1" in
    start) mm_start || return 1
           [ "$MM_SOURCED" = 1 ] || for v in $MM_VARIABLES; do printf 'export %s=%q\n' "$v" "${!v}"; done ;;
    stop) mm_stop ;;
    "") [ "$MM_SOURCED" = 1 ] || { echo "usage: $0 start|stop" >&2; return 2; } ;;
    *) echo "usage: $0 start|stop" >&2; return 2 ;;
  esac
}

if [ "${BASH_SOURCE[0]}" = "$0" ]; then
  MM_SOURCED=0; mm_main "$@"; exit $?
else
  MM_SOURCED=1; mm_main "$@"
fi
