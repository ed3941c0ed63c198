#!/usr/bin/env bash
# Installs with apt-get what a new machine lacks to build and run the program and its tests.
needed=""
for p in mono-devel libgdiplus xvfb xauth gcc iproute2; do
  dpkg -s "$p" >/dev/null 2>&1 || needed="$needed $p"
done
[ -z "$needed" ] && exit 0
export DEBIAN_FRONTEND=noninteractive
apt-get update -q && apt-get install -y -q $needed
